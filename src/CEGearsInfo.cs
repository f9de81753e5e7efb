using System;
using UnityEngine;

/// <summary>
/// Gear 0 is the start; each gear holds up to its maxGearSpeed.
/// </summary>
[Serializable]
public class CEGearsInfo
{
	public Gear[] m_gears;
	public int m_gearsNumber;
	public float m_topSpeed;
	public float m_reverseForce;
	public float m_maxSpeedPercentNextGear;
	public float m_accelerationMultiplier;
	public float m_accelerationAtStart;

	[Serializable]
	public class Gear
	{
		public float maxGearSpeed;
		public AnimationCurve torque;
		public float torqueMultiplier;
	}
}
