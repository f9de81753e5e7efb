using System;

/// <summary>
/// Serializable so Unity stores these values inside the owning component.
/// </summary>
[Serializable]
public class CEDriftInfo
{
	public bool m_canDrift;
	public float m_minSpeedToDrift;
	public float m_currentDriftAngle;
	public float m_maxDriftAngle;
	public float m_driftMotorForceMultiplier;
	public float m_steerAngleMultiplier;
}
