using System;
using UnityEngine;

/// <summary>
/// Car body kept on the road by a ground raycast, with engine force from the gear torque curves.
/// Wheels have no colliders and are only turned for looks and used to place skid marks.
/// </summary>
public class CECarBehaviourBox : CEIVehicleBehaviour
{
	[SerializeField]
	private float m_height;

	private float m_currentTorque;

	private CENoColliderWheel[] m_aWheels;

	[SerializeField]
	protected CarFxInfo m_carFxInfo;

	private float m_mass;

	[SerializeField]
	private Transform m_centerOfMass;

	[SerializeField]
	private float carGrip = 70f;

	[SerializeField]
	private float m_power = 1500f;

	[SerializeField]
	private float m_wheelRadius = 0.4f;

	private Vector3 m_carCurrentVelocity = Vector3.zero;

	private float m_lastSteerAngle;

	private RaycastHit m_lastRaycastHit;

	private bool m_lastRaycastWasHit;

	private float m_lastRaycastTime;

	private int m_raycastLayer;

	private int m_roadLayer;

	private float m_brakeTorque;

	private bool m_isImmobile;

	private float m_timeSinceSteering;

	private float m_immobileBeginTime = -1f;

	public override void InitializeComponent()
	{
		base.InitCommon();
		m_isDisplayingEffects = CEQualityManager.IsUsingEffects();
		Vector3 position = m_transform.position;
		position.y = m_height;
		m_transform.position = position;
		m_timeSinceSteering = 0f;
		m_mass = m_rigidBody.mass;
		m_rigidBody.centerOfMass = m_centerOfMass.localPosition;
		m_roadLayer = Singleton<CEVehiclePhysicsManager>.Instance.RoadLayer;
		m_raycastLayer = 1 << m_roadLayer;
		m_brakeTorque = 0f;
		SetupWheels();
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
		m_centerOfMass = null;
		m_carFxInfo = null;
	}

	/// <summary>
	/// Wheel order is front wheels first, then rear. Smoke is chosen by index: 0 gets FL, any other
	/// front gets FR, 2 gets RL, any other rear gets RR. This lines up only with two front and two
	/// rear wheels.
	/// </summary>
	private void SetupWheels()
	{
		m_aWheels = new CENoColliderWheel[m_frontWheels.Length + m_rearWheels.Length];
		int num = 0;
		Transform[] frontWheels = m_frontWheels;
		foreach (Transform transform in frontWheels)
		{
			m_aWheels[num] = SetupWheel(transform, true);
			if (num == 0)
			{
				m_aWheels[num].skidmarkSmoke = m_carFxInfo.skidmarkSmokeFL;
			}
			else
			{
				m_aWheels[num].skidmarkSmoke = m_carFxInfo.skidmarkSmokeFR;
			}
			num++;
		}
		frontWheels = m_rearWheels;
		foreach (Transform transform2 in frontWheels)
		{
			m_aWheels[num] = SetupWheel(transform2, false);
			if (num == 2)
			{
				m_aWheels[num].skidmarkSmoke = m_carFxInfo.skidmarkSmokeRL;
			}
			else
			{
				m_aWheels[num].skidmarkSmoke = m_carFxInfo.skidmarkSmokeRR;
			}
			num++;
		}
	}

	private CENoColliderWheel SetupWheel(Transform trWheel, bool bIsFrontWheel)
	{
		CENoColliderWheel cENoColliderWheel = new CENoColliderWheel();
		cENoColliderWheel.wheelGraphicTransform = trWheel;
		cENoColliderWheel.wheelGraphicTransformParent = trWheel.parent;
		cENoColliderWheel.tireGraphicTransform = cENoColliderWheel.wheelGraphicTransform;
		if (bIsFrontWheel)
		{
			cENoColliderWheel.isSteerWheel = true;
		}
		else
		{
			cENoColliderWheel.isDriveWheel = true;
		}
		return cENoColliderWheel;
	}

	private void Update()
	{
		if (m_drivingState == CEIVehicleBehaviour.DrivingState.OFF)
		{
			return;
		}
		m_carCurrentVelocity = m_rigidBody.velocity;
		Vector3 vector = m_transform.InverseTransformDirection(m_carCurrentVelocity);
		float num = Time.deltaTime * Time.timeScale;
		UpdateWheelGraphics(vector, num);
		UpdateGear(vector);
	}

	private void FixedUpdate()
	{
		if (m_drivingState == CEIVehicleBehaviour.DrivingState.OFF)
		{
			return;
		}
		float num = Time.deltaTime * Time.timeScale;
		m_carCurrentVelocity = m_rigidBody.velocity;
		Vector3 vector = m_transform.InverseTransformDirection(m_carCurrentVelocity);
		// The ground is raycast at most every 0.2 s, so the grounded flag and the road surface can
		// lag by up to that long.
		if (Time.time - m_lastRaycastTime > 0.2f)
		{
			RaycastAgainstGround();
		}
		// State must be worked out before the grounded branch. Forces are applied only while
		// grounded, so an airborne car just keeps its momentum.
		CalculateState();
		if (m_isOnTheGround)
		{
			AlignVelocityWithVehicle(ref vector, num);
			CheckBrake(vector, num);
			CalculateEnginePower(vector);
			ApplyThrottle(vector, num);
			if (m_vehicleCommand.steer != 0f)
			{
				ApplySteering(vector, num);
			}
			else
			{
				// Resetting the steer timer makes the next turn ramp up from zero again instead of
				// snapping to full yaw.
				if (m_timeSinceSteering != 0f)
				{
					m_timeSinceSteering = 0f;
				}
				ReduceAngularVelocity(vector, num);
			}
		}
		else if (m_timeSinceSteering != 0f)
		{
			m_timeSinceSteering = 0f;
		}
	}

	private void RaycastAgainstGround()
	{
		m_lastRaycastTime = Time.time;
		Vector3 up = m_transform.up;
		// The ray starts one unit above the pivot along the car's up axis and only hits the road
		// layer, within 10 units.
		m_lastRaycastWasHit = Physics.Raycast(m_transform.position + up, -up, out m_lastRaycastHit, 10f, m_raycastLayer);
		if (m_lastRaycastWasHit)
		{
			PhysicMaterial material = m_lastRaycastHit.collider.material;
			if (material != null)
			{
				m_fieldType = Singleton<CEVehiclePhysicsManager>.Instance.GetFieldFromMaterial(material);
			}
			else
			{
				m_fieldType = null;
			}
		}
		else
		{
			m_fieldType = null;
		}
	}

	private void CalculateState()
	{
		bool flag = true;
		// The 1.2 distance includes the one-unit raised start, so the car counts as grounded when
		// the pivot is within about 0.2 of the road. A miss always means airborne.
		if (m_lastRaycastWasHit && m_lastRaycastHit.distance < 1.2f)
		{
			flag = false;
		}
		if (flag)
		{
			m_isOnTheGround = false;
			// m_airTime holds the takeoff time while airborne and -1 while grounded. It is set
			// only once per flight.
			if (m_airTime < 0f)
			{
				m_airTime = Time.time;
			}
		}
		else
		{
			m_isOnTheGround = true;
			if (m_airTime >= 0f)
			{
				m_airTime = -1f;
			}
		}
	}

	private void CheckBrake(Vector3 v3RelativeVelocity, float deltaTime)
	{
		// Giving throttle cancels reverse, so pressing forward after backing up drives forward
		// again.
		if (m_vehicleCommand.throttle > 0f && m_vehicleCommand.isMovingBack)
		{
			m_vehicleCommand.isMovingBack = false;
		}
		if (m_vehicleCommand.isBraking && !m_vehicleCommand.isMovingBack)
		{
			// Holding brake while almost stopped holds the car with the minimum brake force. After
			// m_timeBeforeReverse seconds it switches to reverse, but only in DRIVE state.
			if (m_isImmobile)
			{
				m_brakeTorque = m_brakeInfo.m_minBrakeForce;
				if (Time.time - m_immobileBeginTime > m_brakeInfo.m_timeBeforeReverse)
				{
					if (m_drivingState == CEIVehicleBehaviour.DrivingState.DRIVE)
					{
						m_vehicleCommand.isMovingBack = true;
					}
					m_isImmobile = false;
					m_brakeTorque = 0f;
				}
			}
			else if (Mathf.Abs(v3RelativeVelocity.z) < m_brakeInfo.m_stopMovingSpeed)
			{
				m_isImmobile = true;
				if (m_immobileBeginTime < 0f)
				{
					m_immobileBeginTime = Time.time;
				}
				m_brakeTorque = m_brakeInfo.m_minBrakeForce;
			}
			else
			{
				m_immobileBeginTime = -1f;
				m_isImmobile = false;
				// Braking while already rolling backwards goes straight into reverse with no brake
				// force.
				if (v3RelativeVelocity.z < 0f)
				{
					m_vehicleCommand.isMovingBack = true;
					m_brakeTorque = 0f;
				}
				else
				{
					// The brake force grows with forward speed and is never less than the minimum.
					// For example, a multiplier of 2 at 10 gives 20, or the minimum if that is
					// larger.
					m_brakeTorque = Mathf.Max(m_brakeInfo.m_brakeForceMultiplier * v3RelativeVelocity.z, m_brakeInfo.m_minBrakeForce * Mathf.Sign(v3RelativeVelocity.z));
				}
			}
		}
		else
		{
			m_isImmobile = false;
			m_brakeTorque = 0f;
			m_immobileBeginTime = -1f;
		}
		// A drift can only start while the brake is applied above the drift speed with steer past
		// half. Losing any of these ends the drift.
		if (m_brakeTorque != 0f && m_driftInfo.m_canDrift && v3RelativeVelocity.magnitude > m_driftInfo.m_minSpeedToDrift)
		{
			if (!m_isDrifting && Mathf.Abs(m_vehicleCommand.steer) > 0.5f)
			{
				m_isDrifting = true;
			}
		}
		else if (m_isDrifting)
		{
			m_isDrifting = false;
		}
		// The surface brake drag applies only in gear 2 and above.
		if (m_fieldType != null && m_iCurrentGear > 1)
		{
			m_brakeTorque += m_fieldType.brakeForce;
		}
		if (m_brakeTorque != 0f)
		{
			// The force is applied as a velocity change against the car's forward axis, scaled by
			// 0.3.
			m_rigidBody.AddRelativeForce(-m_brakeTorque * deltaTime * Vector3.forward * 0.3f, ForceMode.VelocityChange);
		}
	}

	private void CalculateEnginePower(Vector3 v3RelativeVelocity)
	{
		if (m_vehicleCommand.isMovingBack)
		{
			// In reverse the engine gives the fixed reverse force until the backward speed passes
			// gear 0's max speed.
			if (v3RelativeVelocity.z < (0f - m_gearsInfo.m_gears[0].maxGearSpeed))
			{
				m_currentTorque = 0f;
			}
			else
			{
				m_currentTorque = m_gearsInfo.m_reverseForce;
			}
			return;
		}
		else if (!m_vehicleCommand.isBraking || m_isDrifting)
		{
			// Gear 0 is the start and negative gears give no drive. When braking without drifting,
			// the torque is zero.
			if (m_iCurrentGear > 0)
			{
				if (m_iCurrentGear == m_gearsInfo.m_gearsNumber - 1 && v3RelativeVelocity.z > m_gearsInfo.m_topSpeed)
				{
					m_currentTorque = 0f;
					return;
				}
				float maxGearSpeed = m_gearsInfo.m_gears[m_iCurrentGear - 1].maxGearSpeed;
				float maxGearSpeed2 = m_gearsInfo.m_gears[m_iCurrentGear].maxGearSpeed;
				float maxGearSpeed3 = maxGearSpeed2 - maxGearSpeed;
				// The position in the gear is measured from a share of the previous gear's top
				// speed. For example, with gears at 20 and 40, a share of 0.8 and speed 26, the
				// result is (26-16)/20 = 0.5 on the curve.
				float time = Mathf.Clamp01((v3RelativeVelocity.z - maxGearSpeed * m_gearsInfo.m_maxSpeedPercentNextGear) / maxGearSpeed3);
				m_currentTorque = m_gearsInfo.m_gears[m_iCurrentGear].torque.Evaluate(time) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
			}
			else if (m_iCurrentGear == 0)
			{
				// From a standstill, gear 1's curve is sampled no lower than
				// m_accelerationAtStart, so there is push even at zero speed.
				float time2 = v3RelativeVelocity.z / m_gearsInfo.m_gears[1].maxGearSpeed;
				m_currentTorque = m_gearsInfo.m_gears[1].torque.Evaluate(Mathf.Max(time2, m_gearsInfo.m_accelerationAtStart)) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
			}
			else if (m_iCurrentGear < 0)
			{
				m_currentTorque = 0f;
			}
		}
		else
		{
			m_currentTorque = 0f;
		}
		// During a drift past 20% of the max angle, engine force is scaled by the drift
		// multiplier.
		if (m_isDrifting && m_driftInfo.m_currentDriftAngle > m_driftInfo.m_maxDriftAngle * 0.2f)
		{
			m_currentTorque *= m_driftInfo.m_driftMotorForceMultiplier;
		}
	}

	private void AlignVelocityWithVehicle(ref Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		// Side and vertical velocity are damped by 2.5 per second, about 5% per step at 0.02 s, so
		// the car follows its nose.
		v3RelativeVelocity.x = v3RelativeVelocity.x * (1f - 2.5f * fixedDeltaTime);
		v3RelativeVelocity.y = v3RelativeVelocity.y * (1f - 2.5f * fixedDeltaTime);
		m_rigidBody.velocity = m_transform.TransformDirection(v3RelativeVelocity);
	}

	private void ApplyThrottle(Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		if (m_fieldType != null)
		{
			m_currentTorque = m_fieldType.throttleHandicap * m_currentTorque;
		}
		Vector3 right = m_transform.right;
		Vector3 vector = m_carCurrentVelocity;
		vector = new Vector3(vector.x, 0f, vector.z);
		Vector3 rhs = vector;
		Vector3 forward = m_transform.forward;
		vector = new Vector3(forward.x, 0f, forward.z);
		Vector3 a = Vector3.Normalize(vector);
		float num = Vector3.Dot(right, rhs);
		float magnitude = rhs.magnitude;
		float num2 = m_vehicleCommand.throttle;
		if (m_vehicleCommand.isMovingBack)
		{
			// Reverse uses full throttle no matter what the input is. The direction comes from the
			// reverse force sign.
			num2 = 1f;
		}
		Vector3 a2 = a * (m_currentTorque * num2 * m_power) * m_mass;
		// Grip blends from 100 at standstill to carGrip at a planar speed of 50. Above 50 it
		// extrapolates past carGrip, because Lerp clamps t at 1.
		float num3 = Mathf.Lerp(100f, carGrip, magnitude * 0.02f);
		// Lateral force opposes the sideways part of the velocity, scaled by mass and grip.
		Vector3 b = right * ((0f - num) * m_mass * num3);
		// Drive is cut at top speed, but grip is always applied.
		if (magnitude < m_gearsInfo.m_topSpeed)
		{
			m_rigidBody.AddForce(a2 * fixedDeltaTime);
		}
		m_rigidBody.AddForce(b * fixedDeltaTime);
	}

	private void ApplySteering(Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		// No steering below 1 unit/s of forward speed, so a parked car can't spin in place.
		if (!(Mathf.Abs(v3RelativeVelocity.z) < 1f))
		{
			// m_timeSinceSteering is signed by steer direction. It resets when the direction
			// flips, which restarts the ramp.
			if (Mathf.Sign(m_vehicleCommand.steer) != Mathf.Sign(m_timeSinceSteering))
			{
				m_timeSinceSteering = 0f;
			}
			m_timeSinceSteering += fixedDeltaTime * Mathf.Sign(m_vehicleCommand.steer);
			float num = 1f;
			if (m_fieldType != null)
			{
				num = m_fieldType.steerHandicap;
			}
			float num2 = EvaluateSpeedToTurn(m_carCurrentVelocity.magnitude);
			m_lastSteerAngle = num2;
			float num3 = ((!m_vehicleCommand.isBraking || m_vehicleCommand.isMovingBack) ? 1f : m_brakeInfo.m_turnMuliplier);
			if (m_isDrifting)
			{
				num3 *= m_driftInfo.m_steerAngleMultiplier;
			}
			float num4 = num2 * num3 * num;
			if (num4 != 0f)
			{
				if (m_vehicleCommand.isMovingBack)
				{
					num4 = 0f - num4;
				}
				Vector3 angularVelocity = m_rigidBody.angularVelocity;
				Vector3 rhs = m_transform.InverseTransformDirection(angularVelocity);
				float num5 = Mathf.Sign(m_vehicleCommand.steer);
				if (m_vehicleCommand.isMovingBack)
				{
					num5 = 0f - num5;
				}
				// Yaw is capped at 1.7 rad/s. Past the cap in the steering direction, the current
				// spin is left untouched.
				if (!(Mathf.Abs(rhs.y) > 1.7f) || !(Mathf.Sign(rhs.y) == num5))
				{
					if (Mathf.Sign(rhs.y) == num5 || rhs.y == 0f)
					{
						// Steering with the spin replaces the yaw, ramping to full over 0.2 s.
						// Steering against it adds to it, ramping over 1 s, to counter-steer.
						rhs.y = Mathf.Clamp(num4 * m_vehicleCommand.steer * Mathf.Clamp01(Mathf.Abs(m_timeSinceSteering * 5f)), -1.7f, 1.7f);
					}
					else
					{
						rhs.y += Mathf.Clamp(num4 * m_vehicleCommand.steer * Mathf.Clamp01(Mathf.Abs(m_timeSinceSteering)), -1.7f, 1.7f);
					}
					m_rigidBody.angularVelocity = m_transform.TransformDirection(rhs);
				}
				else
				{
					Debug.LogWarning("angular velocity max");
				}
			}
		}
	}

	private void ReduceAngularVelocity(Vector3 relativeVelocity, float fixedDeltaTime)
	{
		Vector3 angularVelocity = m_rigidBody.angularVelocity;
		m_rigidBody.angularVelocity = angularVelocity * (1f - 5f * fixedDeltaTime);
	}

	public override bool IsWheelGrounded(int wheelIdx)
	{
		return m_isOnTheGround;
	}

	private void UpdateWheelGraphics(Vector3 v3RelativeVelocity, float deltaTime)
	{
		int num = 0;
		CENoColliderWheel[] aWheels = m_aWheels;
		foreach (CENoColliderWheel cENoColliderWheel in aWheels)
		{
			if (cENoColliderWheel.isSteerWheel)
			{
				Vector3 localEulerAngles = cENoColliderWheel.wheelGraphicTransformParent.localEulerAngles;
				localEulerAngles.y = m_lastSteerAngle;
				cENoColliderWheel.wheelGraphicTransformParent.localEulerAngles = localEulerAngles;
			}
			// 57.29578 converts radians to degrees, and the 1.6 scales the forward speed into
			// spin.
			cENoColliderWheel.tireGraphicTransform.Rotate(v3RelativeVelocity.z * 1.6f * deltaTime * 57.29578f, 0f, 0f);
			if (m_isDisplayingEffects)
			{
				UpdateSkidmarks(cENoColliderWheel, num, m_isOnTheGround, cENoColliderWheel.wheelGraphicTransformParent, v3RelativeVelocity);
			}
			num++;
		}
	}

	private void UpdateSkidmarks(CENoColliderWheel currentWheel, int wheelCount, bool isGrounded, Transform wheelTransform, Vector3 v3RelativeVelocity)
	{
		float deltaTime = Time.deltaTime;
		if (isGrounded)
		{
			currentWheel.lastGroundNormal = m_lastRaycastHit.normal;
			Vector3 vector = wheelTransform.position - m_transform.up * m_wheelRadius;
			currentWheel.wheelVelocity = m_rigidBody.GetPointVelocity(vector);
			currentWheel.groundSpeed = currentWheel.wheelGraphicTransform.InverseTransformDirection(currentWheel.wheelVelocity);
			if (m_skidmarks != null)
			{
				currentWheel.lastEmitDuration += deltaTime;
				// Skid marks are added at most about every 0.025 s per wheel, while a mark is
				// active. The skipped time builds up and is used to offset the next mark.
				if (m_aSkidmarkTime[wheelCount] < 0.025f && currentWheel.lastSkidmark != -1)
				{
					m_aSkidmarkTime[wheelCount] += deltaTime;
					currentWheel.skidmarkSmoke.loop = true;
					return;
				}
				float skidMarkTime = ((m_aSkidmarkTime[wheelCount] == 0f) ? deltaTime : m_aSkidmarkTime[wheelCount]);
				m_aSkidmarkTime[wheelCount] = 0f;
				float num = (((!m_vehicleCommand.isBraking || !currentWheel.isDriveWheel || m_vehicleCommand.isMovingBack) ? 0f : (currentWheel.wheelVelocity.magnitude * 0.3f)));
				// Slip grows with the square of the side/forward speed ratio. At zero forward
				// speed this divides by zero.
				float num2 = v3RelativeVelocity.x / v3RelativeVelocity.z;
				num2 *= num2;
				float num3 = Mathf.Abs(m_vehicleCommand.steer) * num2 * 5f;
				float num4 = Mathf.Max(num3, num);
				float num5 = 0.6f;
				// Below a slip of 0.5 and a brake skid of 0.1, the mark chain ends and the looping
				// smoke stops once it has emitted for over 0.1 s.
				if (!(num3 > 0.5f) && !(num > 0.1f))
				{
					currentWheel.lastSkidmark = -1;
					if (currentWheel.skidmarkSmoke.isPlaying && currentWheel.lastEmitDuration > 0.1f)
					{
						currentWheel.skidmarkSmoke.loop = false;
						m_carSoundManager.Skid(false, 0f);
					}
					currentWheel.consecutiveSkidmarkRequest = 0;
					return;
				}
				if (currentWheel.lastSkidmark != -1)
				{
					if (num4 > num5)
					{
						// Below forward speed 10 under braking, looping smoke is turned off
						// instead of started.
						if (v3RelativeVelocity.z < 10f && num != 0f)
						{
							currentWheel.skidmarkSmoke.loop = false;
						}
						else
						{
							float num6 = Mathf.Lerp(0f - m_carFxInfo.minSmokeParticlesSpeed, 0f - m_carFxInfo.maxSmokeParticlesSpeed, (v3RelativeVelocity.z - m_carFxInfo.minSpeedToSmokeSpeed) / m_carFxInfo.minSpeedToSmokeSpeed);
							currentWheel.skidmarkSmoke.startSpeed = num6;
							currentWheel.skidmarkSmoke.startSize = Mathf.Lerp(m_carFxInfo.minSmokeSize, m_carFxInfo.maxSmokeSize, num4 - num5);
							if (!currentWheel.skidmarkSmoke.isPlaying)
							{
								currentWheel.skidmarkSmoke.loop = true;
								currentWheel.skidmarkSmoke.Play();
							}
						}
					}
				}
				else if (v3RelativeVelocity.z < 10f && num != 0f)
				{
					currentWheel.skidmarkSmoke.loop = false;
				}
				else if (num4 > num5 && v3RelativeVelocity.z > 10f)
				{
					float num7 = Mathf.Lerp(0f - m_carFxInfo.minSmokeParticlesSpeed, 0f - m_carFxInfo.maxSmokeParticlesSpeed, (v3RelativeVelocity.z - m_carFxInfo.minSpeedToSmokeSpeed) / m_carFxInfo.minSpeedToSmokeSpeed);
					currentWheel.skidmarkSmoke.startSpeed = num7;
					currentWheel.skidmarkSmoke.startSize = Mathf.Lerp(m_carFxInfo.minSmokeSize, m_carFxInfo.maxSmokeSize, num4 - num5);
					currentWheel.skidmarkSmoke.loop = true;
					currentWheel.skidmarkSmoke.Play();
				}
				currentWheel.lastEmitDuration = 0f;
				// Passing the previous mark index joins the new mark into a continuous strip.
				currentWheel.lastSkidmark = m_skidmarks.AddSkidMark(vector + m_rigidBody.velocity * skidMarkTime, m_lastRaycastHit.normal, num3 + num, currentWheel.lastSkidmark);
				m_carSoundManager.Skid(true, Mathf.Clamp01(Mathf.Max(num3, num)));
			}
		}
		else if (m_skidmarks != null && m_isDisplayingEffects)
		{
			currentWheel.lastSkidmark = -1;
			m_carSoundManager.Skid(false, 0f);
		}
	}
}
