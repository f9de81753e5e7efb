using System;

/// <summary>
/// Serializable so Unity stores these values inside the owning component.
/// </summary>
[Serializable]
public class CEBrakeInfo
{
	public float m_minBrakeForce;
	public float m_timeBeforeReverse;
	public float m_stopMovingSpeed;
	public float m_brakeForceMultiplier;
	public float m_turnMuliplier;
}
