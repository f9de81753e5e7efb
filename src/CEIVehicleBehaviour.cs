using UnityEngine;

/// <summary>
/// State and helpers shared by the car behaviours. A car waits in OFF until it is started, and reads
/// the player's input from m_vehicleCommand.
/// </summary>
public abstract class CEIVehicleBehaviour : FlashReadydMonoBehaviour
{
	public enum DrivingState
	{
		OFF,
		DRIVE,
	}

	public DrivingState m_drivingState;

	public CECarCommand m_vehicleCommand = new CECarCommand();

	protected Transform m_transform;

	protected Rigidbody m_rigidBody;

	[SerializeField]
	protected Transform[] m_frontWheels;

	[SerializeField]
	protected Transform[] m_rearWheels;

	[SerializeField]
	protected CEGearsInfo m_gearsInfo;

	[SerializeField]
	protected CEBrakeInfo m_brakeInfo;

	[SerializeField]
	protected CEDriftInfo m_driftInfo;

	/// <summary>
	/// Turn rate by speed.
	/// </summary>
	[SerializeField]
	protected AnimationCurve m_speedToTurn;

	protected bool m_isDisplayingEffects;

	protected bool m_isOnTheGround;

	protected float m_airTime;

	protected bool m_isDrifting;

	protected int m_iCurrentGear;

	protected CEFieldType m_fieldType;

	protected CESkidmarks m_skidmarks;

	protected float[] m_aSkidmarkTime;

	protected CECarSoundManager m_carSoundManager;

	protected CEVehicle m_vehicle;

	protected void InitCommon()
	{
		m_transform = transform;
		m_rigidBody = GetComponent<Rigidbody>();
		m_airTime = -1f;
		m_aSkidmarkTime = new float[m_frontWheels.Length + m_rearWheels.Length];
		m_skidmarks = CESkidmarks.Instance;
		m_carSoundManager = GetComponentInChildren<CECarSoundManager>();
	}

	/// <summary>
	/// -1 while moving back, else the lowest gear whose top speed is above the forward speed, and
	/// the top gear past them all.
	/// </summary>
	protected void UpdateGear(Vector3 relativeVelocity)
	{
		if(m_vehicleCommand.isMovingBack)
		{
			m_iCurrentGear = -1;
			return;
		}
		m_iCurrentGear = m_gearsInfo.m_gearsNumber - 1;
		for(int i = 0; i < m_gearsInfo.m_gearsNumber; i++)
		{
			if(relativeVelocity.z < m_gearsInfo.m_gears[i].maxGearSpeed)
			{
				m_iCurrentGear = i;
				return;
			}
		}
	}

	protected float EvaluateSpeedToTurn(float speed)
	{
		return m_speedToTurn.Evaluate(speed);
	}

	public abstract bool IsWheelGrounded(int wheelIdx);
}
