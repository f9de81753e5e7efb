/*
 * Moves a car by pushing its rigidbody directly, with no ground raycast or grip model. On each
 * physics step CalculateEnginePower turns the current gear and forward speed into
 * m_currentForwardForce, ApplyThrottle applies it as acceleration along the car's forward axis
 * together with a constant downward pull, and ApplySteering adds a yaw velocity change. Update
 * only selects the gear. IsWheelGrounded reports true for every wheel.
 */
using UnityEngine;

public class CECarBehaviourSimple : CEIVehicleBehaviour
{
	[SerializeField]
	private float m_height;

	private Vector3 m_lastForceApplied;

	/// <summary>
	/// Written by CalculateEnginePower and consumed by ApplyThrottle in the same step, after
	/// surface scaling.
	/// </summary>
	private float m_currentForwardForce;

	private CESimpleWheel[] m_aWheels;

	[SerializeField]
	protected CarFxInfo m_carFxInfo;

	public override void InitializeComponent()
	{
		base.InitCommon();
		Vector3 position = m_transform.position;
		position.y = m_height;
		m_transform.position = position;
		m_currentForwardForce = 0f;
	}

	private void OnDestroy()
	{
		if (m_aWheels != null)
		{
			for (int i = 0; i < m_aWheels.Length; i++)
			{
				m_aWheels[i] = null;
			}
			m_aWheels = null;
		}
		m_carFxInfo = null;
	}

	private void SetupWheels()
	{
		// Uses the same slot order as the wheel setup: front wheels first, slot 0 gets FL smoke,
		// slot 2 gets RL.
		m_aWheels = new CESimpleWheel[m_frontWheels.Length + m_rearWheels.Length];
		int j = 0;
		foreach (Transform trWheel in m_frontWheels)
		{
			m_aWheels[j] = SetupWheel(trWheel, true);
			if (j == 0)
			{
				m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeFL;
			}
			else
			{
				m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeFR;
			}
			j++;
		}
		foreach (Transform trWheel in m_rearWheels)
		{
			m_aWheels[j] = SetupWheel(trWheel, false);
			if (j == 2)
			{
				m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeRL;
			}
			else
			{
				m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeRR;
			}
			j++;
		}
	}

	private CESimpleWheel SetupWheel(Transform trWheel, bool bIsFrontWheel)
	{
		// Needs a direct child named after the wheel plus "Collider"; if it is missing,
		// trWheelCollider is null and GetComponent throws NullReferenceException.
		Transform trWheelCollider = m_transform.FindChild(trWheel.name + "Collider");
		CESimpleWheel wheel = new CESimpleWheel();
		wheel.simpleCollider = trWheelCollider.GetComponent<SphereCollider>();
		wheel.colliderTransform = trWheelCollider;
		wheel.wheelGraphicTransform = trWheel;
		wheel.wheelGraphicTransformParent = trWheel.parent;
		wheel.tireGraphicTransform = wheel.wheelGraphicTransform;
		if (bIsFrontWheel)
		{
			wheel.isSteerWheel = true;
		}
		else
		{
			wheel.isDriveWheel = true;
		}
		return wheel;
	}

	private void Update()
	{
		if (m_drivingState == CEIVehicleBehaviour.DrivingState.OFF)
		{
			return;
		}
		Vector3 v3RelativeVelocity = m_transform.InverseTransformDirection(m_rigidBody.velocity);
		UpdateGear(v3RelativeVelocity);
	}

	private void FixedUpdate()
	{
		if (m_drivingState == CEIVehicleBehaviour.DrivingState.OFF)
		{
			return;
		}
		// Unity returns the fixed timestep for Time.deltaTime inside FixedUpdate.
		float fFixedDeltaTime = Time.deltaTime * Time.timeScale;
		Vector3 v3RelativeVelocity = m_transform.InverseTransformDirection(m_rigidBody.velocity);
		// The engine force must be computed before ApplyThrottle reads it.
		CalculateEnginePower(v3RelativeVelocity);
		ApplyThrottle(v3RelativeVelocity, fFixedDeltaTime);
		ApplySteering(v3RelativeVelocity, fFixedDeltaTime);
	}

	private void CalculateEnginePower(Vector3 v3RelativeVelocity)
	{
		if (m_vehicleCommand.isMovingBack)
		{
			if (v3RelativeVelocity.z < -m_gearsInfo.m_gears[0].maxGearSpeed)
			{
				m_currentForwardForce = 0f;
			}
			else
			{
				m_currentForwardForce = m_gearsInfo.m_reverseForce;
			}
			return;
		}
		else if (!m_vehicleCommand.isBraking || m_isDrifting)
		{
			if (m_iCurrentGear > 0)
			{
				if (m_iCurrentGear == m_gearsInfo.m_gearsNumber - 1 && v3RelativeVelocity.z > m_gearsInfo.m_topSpeed)
				{
					m_currentForwardForce = 0f;
					return;
				}
				float fGearMinSpeed = m_gearsInfo.m_gears[m_iCurrentGear - 1].maxGearSpeed;
				float fGearRange = m_gearsInfo.m_gears[m_iCurrentGear].maxGearSpeed - fGearMinSpeed;
				// Position inside the gear band; for example, previous top 20, current 40,
				// fraction 0.8 and z of 26 give 0.5.
				float fT = Mathf.Clamp01((v3RelativeVelocity.z - fGearMinSpeed * m_gearsInfo.m_maxSpeedPercentNextGear) / fGearRange);
				m_currentForwardForce = m_gearsInfo.m_gears[m_iCurrentGear].torque.Evaluate(fT) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
			}
			else if (m_iCurrentGear == 0)
			{
				float fT = v3RelativeVelocity.z / m_gearsInfo.m_gears[1].maxGearSpeed;
				// Gear 0 samples gear 1's curve, floored at m_accelerationAtStart, with gear 0's
				// multiplier.
				m_currentForwardForce = m_gearsInfo.m_gears[1].torque.Evaluate(Mathf.Max(fT, m_gearsInfo.m_accelerationAtStart)) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
			}
			else if (m_iCurrentGear < 0)
			{
				m_currentForwardForce = 0f;
			}
		}
		else
		{
			m_currentForwardForce = 0f;
		}
		if (m_isDrifting && m_driftInfo.m_currentDriftAngle > m_driftInfo.m_maxDriftAngle * 0.2f)
		{
			m_currentForwardForce *= m_driftInfo.m_driftMotorForceMultiplier;
		}
	}

	private void ApplyThrottle(Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		if (m_fieldType != null)
		{
			m_currentForwardForce = m_fieldType.throttleHandicap * m_currentForwardForce;
		}
		// Acceleration mode ignores mass, and the force is reapplied every step.
		m_rigidBody.AddRelativeForce(Vector3.forward * m_currentForwardForce, ForceMode.Acceleration);
		// Extra constant downward acceleration of 40, applied whether or not the car touches
		// anything.
		m_rigidBody.AddForce(-Vector3.up * 40f, ForceMode.Acceleration);
	}

	private void ApplySteering(Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		float fFieldSteerHandicap = 1f;
		if (m_fieldType != null)
		{
			fFieldSteerHandicap = m_fieldType.steerHandicap;
		}
		float fSpeedToTurn = EvaluateSpeedToTurn(m_rigidBody.velocity.magnitude);
		float fTurnMultiplier = (!m_vehicleCommand.isBraking || m_vehicleCommand.isMovingBack) ? 1f : m_brakeInfo.m_turnMuliplier;
		if (m_isDrifting)
		{
			fTurnMultiplier *= m_driftInfo.m_steerAngleMultiplier;
		}
		// Adds a yaw velocity change every step, so spin builds up while steer is held; steer 1,
		// turn value 50 and unit multipliers add 0.5 about local up each step.
		m_rigidBody.AddRelativeTorque(m_vehicleCommand.steer * fSpeedToTurn * fTurnMultiplier * fFieldSteerHandicap * Vector3.up * 0.01f, ForceMode.VelocityChange);
	}

	public override bool IsWheelGrounded(int wheelIdx)
	{
		// There is no ground detection here, so every wheel counts as grounded.
		return true;
	}
}
