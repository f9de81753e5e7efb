/*
 * Drives a rigidbody car that has no wheel colliders. In FixedUpdate it refreshes a downward road
 * raycast at most every 0.2 s and decides whether the car is grounded; only when grounded does it
 * damp drift and bounce, brake, compute gear torque, push the body with drive and side-grip
 * forces, and set the yaw rate from steering. Update reads the same velocity to steer and spin the
 * wheel graphics, choose the gear, and draw skidmarks and smoke. State passes between steps
 * through the raycast cache, m_currentTorque, m_lastSteerAngle and m_timeSinceSteering.
 * InitializeComponent must run first, because it builds the wheel array and the layer mask.
 */
using System;
using UnityEngine;

public class CECarBehaviourBox : CEIVehicleBehaviour
{
	[SerializeField]
	private float m_height;

	/// <summary>
	/// Set by CalculateEnginePower on each grounded step, then scaled by the surface in
	/// ApplyThrottle before it becomes the drive force.
	/// </summary>
	private float m_currentTorque;

	/// <summary>
	/// Filled by SetupWheels with front wheels first, then rear ones; the index also selects the
	/// wheel's slot in m_aSkidmarkTime.
	/// </summary>
	private CENoColliderWheel[] m_aWheels;

	[SerializeField]
	protected CarFxInfo m_carFxInfo;

	/// <summary>
	/// Multiplied into the drive and grip forces, so the acceleration they give does not depend on
	/// the body's mass.
	/// </summary>
	private float m_mass;

	[SerializeField]
	private Transform m_centerOfMass;

	[SerializeField]
	private float carGrip = 70f;

	[SerializeField]
	private float m_power = 1500f;

	[SerializeField]
	private float m_wheelRadius = 0.4f;

	/// <summary>
	/// Refreshed at the start of Update and FixedUpdate; ApplyThrottle and ApplySteering read this
	/// value, which was taken before AlignVelocityWithVehicle damped the velocity.
	/// </summary>
	private Vector3 m_carCurrentVelocity = Vector3.zero;

	/// <summary>
	/// Holds the turn value from EvaluateSpeedToTurn, used as the front wheels' visual yaw in
	/// degrees; it keeps its last value while the car is not steering.
	/// </summary>
	private float m_lastSteerAngle;

	/// <summary>
	/// This and the next two fields cache the latest ground ray, so grounding and skidmark normals
	/// can lag by up to 0.2 s.
	/// </summary>
	private RaycastHit m_lastRaycastHit;

	private bool m_lastRaycastWasHit;

	private float m_lastRaycastTime;

	/// <summary>
	/// Single-bit mask of the road layer; for example, layer 8 gives 256.
	/// </summary>
	private int m_raycastLayer;

	private int m_roadLayer;

	private float m_brakeTorque;

	private bool m_isImmobile;

	/// <summary>
	/// Signed time that the current steer direction has been held; it resets on a direction change,
	/// on zero steer and while airborne.
	/// </summary>
	private float m_timeSinceSteering;

	/// <summary>
	/// -1 means no stop is being timed.
	/// </summary>
	private float m_immobileBeginTime = -1f;

	/// <summary>
	/// Snaps the car to m_height, caches the mass, and uses the marker's localPosition as the
	/// rigidbody's centre of mass before building the wheels.
	/// </summary>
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

	private void SetupWheels()
	{
		// Sized to exactly the front plus rear count; slots 0, 1, 2, 3 map to the FL, FR, RL, RR
		// smoke when there are two of each.
		m_aWheels = new CENoColliderWheel[m_frontWheels.Length + m_rearWheels.Length];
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

	private CENoColliderWheel SetupWheel(Transform trWheel, bool bIsFrontWheel)
	{
		CENoColliderWheel wheel = new CENoColliderWheel();
		// Wheel and tire share one transform: the tire spins on it, and steering yaws its parent.
		wheel.wheelGraphicTransform = trWheel;
		wheel.wheelGraphicTransformParent = trWheel.parent;
		wheel.tireGraphicTransform = wheel.wheelGraphicTransform;
		if (bIsFrontWheel)
		{
			// Front wheels only steer and rear wheels only drive; brake skid in UpdateSkidmarks
			// applies to drive wheels only.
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
		m_carCurrentVelocity = m_rigidBody.velocity;
		// Local space: z is forward speed, x is sideways speed.
		Vector3 v3RelativeVelocity = m_transform.InverseTransformDirection(m_carCurrentVelocity);
		UpdateWheelGraphics(v3RelativeVelocity, Time.deltaTime * Time.timeScale);
		UpdateGear(v3RelativeVelocity);
	}

	private void FixedUpdate()
	{
		if (m_drivingState == CEIVehicleBehaviour.DrivingState.OFF)
		{
			return;
		}
		// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep, so this is that
		// step times timeScale.
		float fFixedDeltaTime = Time.deltaTime * Time.timeScale;
		m_carCurrentVelocity = m_rigidBody.velocity;
		Vector3 v3RelativeVelocity = m_transform.InverseTransformDirection(m_carCurrentVelocity);
		// Throttles the ground raycast to at most five per second.
		if (Time.time - m_lastRaycastTime > 0.2f)
		{
			RaycastAgainstGround();
		}
		CalculateState();
		if (m_isOnTheGround)
		{
			// Damps the vector by ref, so braking, engine and steering all see the aligned
			// velocity.
			AlignVelocityWithVehicle(ref v3RelativeVelocity, fFixedDeltaTime);
			CheckBrake(v3RelativeVelocity, fFixedDeltaTime);
			CalculateEnginePower(v3RelativeVelocity);
			ApplyThrottle(v3RelativeVelocity, fFixedDeltaTime);
			if (m_vehicleCommand.steer != 0f)
			{
				ApplySteering(v3RelativeVelocity, fFixedDeltaTime);
			}
			else
			{
				if (m_timeSinceSteering != 0f)
				{
					m_timeSinceSteering = 0f;
				}
				// With no steer input, spin decays instead of being driven.
				ReduceAngularVelocity(v3RelativeVelocity, fFixedDeltaTime);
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
		// Starts one unit above the pivot, so a hit distance of 1 means the ground is at the
		// pivot.
		m_lastRaycastWasHit = Physics.Raycast(m_transform.position + up, -up, out m_lastRaycastHit, 10f, m_raycastLayer);
		if (m_lastRaycastWasHit)
		{
			PhysicMaterial material = m_lastRaycastHit.collider.material;
			if (material != null)
			{
				// Surface type comes from the hit collider's physic material; it is null when
				// there is no hit or no material.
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
		bool bIsAirborne = true;
		// With the one-unit start offset, the car counts as grounded when the road is less than
		// 0.2 below its pivot; for example, a distance of 1.1 is grounded.
		if (m_lastRaycastWasHit && m_lastRaycastHit.distance < 1.2f)
		{
			bIsAirborne = false;
		}
		if (bIsAirborne)
		{
			m_isOnTheGround = false;
			// m_airTime holds the Time.time of takeoff while airborne and -1 on the ground.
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
		// Any forward throttle cancels reversing.
		if (m_vehicleCommand.throttle > 0f && m_vehicleCommand.isMovingBack)
		{
			m_vehicleCommand.isMovingBack = false;
		}
		if (m_vehicleCommand.isBraking && !m_vehicleCommand.isMovingBack)
		{
			if (m_isImmobile)
			{
				// Held still: keep minimum brake until m_timeBeforeReverse elapses, then switch to
				// reversing only in DRIVE.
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
				if (v3RelativeVelocity.z < 0f)
				{
					// Braking while already rolling backwards switches straight to reversing.
					m_vehicleCommand.isMovingBack = true;
					m_brakeTorque = 0f;
				}
				else
				{
					// Brake grows with forward speed; for example, a multiplier of 2, z of 20 and
					// a minimum of 5 give max(40, 5) = 40.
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
		// Drift needs braking, speed above the drift minimum and steer beyond 0.5; it ends as soon
		// as any of these fails.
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
		// The surface's brake is added after the drift check, so surface drag alone never starts a
		// drift.
		if (m_fieldType != null && m_iCurrentGear > 1)
		{
			m_brakeTorque += m_fieldType.brakeForce;
		}
		if (m_brakeTorque != 0f)
		{
			// VelocityChange ignores mass: a brake of 40 at a step of 0.02 removes 0.24 of forward
			// speed.
			m_rigidBody.AddRelativeForce(-m_brakeTorque * deltaTime * Vector3.forward * 0.3f, ForceMode.VelocityChange);
		}
	}

	private void CalculateEnginePower(Vector3 v3RelativeVelocity)
	{
		if (m_vehicleCommand.isMovingBack)
		{
			// Reverse gives a constant reverseForce until backward speed exceeds gear 0's
			// maxGearSpeed.
			if (v3RelativeVelocity.z < -m_gearsInfo.m_gears[0].maxGearSpeed)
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
			if (m_iCurrentGear > 0)
			{
				if (m_iCurrentGear == m_gearsInfo.m_gearsNumber - 1 && v3RelativeVelocity.z > m_gearsInfo.m_topSpeed)
				{
					m_currentTorque = 0f;
					return;
				}
				float fGearMinSpeed = m_gearsInfo.m_gears[m_iCurrentGear - 1].maxGearSpeed;
				float fGearRange = m_gearsInfo.m_gears[m_iCurrentGear].maxGearSpeed - fGearMinSpeed;
				// Position inside the gear band, starting at a fraction of the previous gear's
				// top; for example, previous 20, current 40, fraction 0.8 and z of 26 give
				// (26-16)/20 = 0.5.
				float fT = Mathf.Clamp01((v3RelativeVelocity.z - fGearMinSpeed * m_gearsInfo.m_maxSpeedPercentNextGear) / fGearRange);
				m_currentTorque = m_gearsInfo.m_gears[m_iCurrentGear].torque.Evaluate(fT) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
			}
			else if (m_iCurrentGear == 0)
			{
				float fT = v3RelativeVelocity.z / m_gearsInfo.m_gears[1].maxGearSpeed;
				// Gear 0 samples gear 1's curve, floored at m_accelerationAtStart, but uses gear
				// 0's multiplier.
				m_currentTorque = m_gearsInfo.m_gears[1].torque.Evaluate(Mathf.Max(fT, m_gearsInfo.m_accelerationAtStart)) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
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
		// Reverse and top-speed cutoff return early and skip this drift scaling.
		if (m_isDrifting && m_driftInfo.m_currentDriftAngle > m_driftInfo.m_maxDriftAngle * 0.2f)
		{
			m_currentTorque *= m_driftInfo.m_driftMotorForceMultiplier;
		}
	}

	private void AlignVelocityWithVehicle(ref Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		// At a step of 0.02 the factor is 0.95, so side and vertical speed lose 5% each step.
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
		Vector3 v3PlanarVelocity = new Vector3(m_carCurrentVelocity.x, 0f, m_carCurrentVelocity.z);
		Vector3 forward = m_transform.forward;
		Vector3 v3PlanarForward = Vector3.Normalize(new Vector3(forward.x, 0f, forward.z));
		float fSideSpeed = Vector3.Dot(right, v3PlanarVelocity);
		float fPlanarSpeed = v3PlanarVelocity.magnitude;
		float fThrottle = m_vehicleCommand.throttle;
		if (m_vehicleCommand.isMovingBack)
		{
			fThrottle = 1f;
		}
		// Drive acts along the forward direction flattened onto the horizontal plane; reversing
		// forces full throttle.
		Vector3 v3DriveForce = v3PlanarForward * (m_currentTorque * fThrottle * m_power) * m_mass;
		// Grip blends from 100 at standstill to carGrip at a planar speed of 50, and stays at
		// carGrip above that, because Lerp clamps t at 1.
		float fGrip = Mathf.Lerp(100f, carGrip, fPlanarSpeed * 0.02f);
		// Opposes sideways speed; for example, a side speed of 2 at grip 85 gives -170 times the
		// mass along right.
		Vector3 v3GripForce = right * (-fSideSpeed * m_mass * fGrip);
		// Drive stops above top speed, but grip still applies.
		if (fPlanarSpeed < m_gearsInfo.m_topSpeed)
		{
			m_rigidBody.AddForce(v3DriveForce * fixedDeltaTime);
		}
		m_rigidBody.AddForce(v3GripForce * fixedDeltaTime);
	}

	private void ApplySteering(Vector3 v3RelativeVelocity, float fixedDeltaTime)
	{
		// No steering below a forward speed of 1.
		if (!(Mathf.Abs(v3RelativeVelocity.z) < 1f))
		{
			if (Mathf.Sign(m_vehicleCommand.steer) != Mathf.Sign(m_timeSinceSteering))
			{
				m_timeSinceSteering = 0f;
			}
			// Accumulates time in the steer direction after resetting on a sign change.
			m_timeSinceSteering += fixedDeltaTime * Mathf.Sign(m_vehicleCommand.steer);
			float fFieldSteerHandicap = 1f;
			if (m_fieldType != null)
			{
				fFieldSteerHandicap = m_fieldType.steerHandicap;
			}
			float fSpeedToTurn = EvaluateSpeedToTurn(m_carCurrentVelocity.magnitude);
			m_lastSteerAngle = fSpeedToTurn;
			float fTurnMultiplier = (!m_vehicleCommand.isBraking || m_vehicleCommand.isMovingBack) ? 1f : m_brakeInfo.m_turnMuliplier;
			if (m_isDrifting)
			{
				fTurnMultiplier *= m_driftInfo.m_steerAngleMultiplier;
			}
			float fTurnSpeed = fSpeedToTurn * fTurnMultiplier * fFieldSteerHandicap;
			if (fTurnSpeed != 0f)
			{
				if (m_vehicleCommand.isMovingBack)
				{
					// Reversing mirrors the turn.
					fTurnSpeed = -fTurnSpeed;
				}
				Vector3 v3RelativeAngularVelocity = m_transform.InverseTransformDirection(m_rigidBody.angularVelocity);
				float fSteerSign = Mathf.Sign(m_vehicleCommand.steer);
				if (m_vehicleCommand.isMovingBack)
				{
					fSteerSign = -fSteerSign;
				}
				// If the car already spins faster than 1.7 rad/s toward the steer, the yaw is left
				// unchanged.
				if (!(Mathf.Abs(v3RelativeAngularVelocity.y) > 1.7f) || !(Mathf.Sign(v3RelativeAngularVelocity.y) == fSteerSign))
				{
					if (Mathf.Sign(v3RelativeAngularVelocity.y) == fSteerSign || v3RelativeAngularVelocity.y == 0f)
					{
						// Same direction or still: yaw is replaced and reaches full rate after 0.2
						// s of steering; at 0.1 s the factor is 0.5.
						v3RelativeAngularVelocity.y = Mathf.Clamp(fTurnSpeed * m_vehicleCommand.steer * Mathf.Clamp01(Mathf.Abs(m_timeSinceSteering * 5f)), -1.7f, 1.7f);
					}
					else
					{
						// Counter-steer adds to the current yaw, ramping over a full second
						// instead.
						v3RelativeAngularVelocity.y += Mathf.Clamp(fTurnSpeed * m_vehicleCommand.steer * Mathf.Clamp01(Mathf.Abs(m_timeSinceSteering)), -1.7f, 1.7f);
					}
					m_rigidBody.angularVelocity = m_transform.TransformDirection(v3RelativeAngularVelocity);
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
		// At a step of 0.02 this keeps 90% of the spin each step.
		m_rigidBody.angularVelocity = m_rigidBody.angularVelocity * (1f - 5f * fixedDeltaTime);
	}

	public override bool IsWheelGrounded(int wheelIdx)
	{
		// Every wheel reports the body-level grounded flag.
		return m_isOnTheGround;
	}

	private void UpdateWheelGraphics(Vector3 v3RelativeVelocity, float deltaTime)
	{
		int wheelIdx = 0;
		foreach (CENoColliderWheel wheel in m_aWheels)
		{
			if (wheel.isSteerWheel)
			{
				Vector3 localEulerAngles = wheel.wheelGraphicTransformParent.localEulerAngles;
				localEulerAngles.y = m_lastSteerAngle;
				wheel.wheelGraphicTransformParent.localEulerAngles = localEulerAngles;
			}
			// The 1.6 scales the forward speed into spin, which is turned into degrees.
			wheel.tireGraphicTransform.Rotate(v3RelativeVelocity.z * 1.6f * deltaTime * Mathf.Rad2Deg, 0f, 0f);
			if (m_isDisplayingEffects)
			{
				// wheelIdx follows m_aWheels order, matching the m_aSkidmarkTime slots.
				UpdateSkidmarks(wheel, wheelIdx, m_isOnTheGround, wheel.wheelGraphicTransformParent, v3RelativeVelocity);
			}
			wheelIdx++;
		}
	}

	private void UpdateSkidmarks(CENoColliderWheel currentWheel, int wheelIdx, bool isGrounded, Transform wheelTransform, Vector3 v3RelativeVelocity)
	{
		float deltaTime = Time.deltaTime;
		if (isGrounded)
		{
			currentWheel.lastGroundNormal = m_lastRaycastHit.normal;
			// Contact point lies one wheel radius below the wheel's parent along the car's up
			// direction.
			Vector3 v3GroundPoint = wheelTransform.position - m_transform.up * m_wheelRadius;
			currentWheel.wheelVelocity = m_rigidBody.GetPointVelocity(v3GroundPoint);
			currentWheel.groundSpeed = currentWheel.wheelGraphicTransform.InverseTransformDirection(currentWheel.wheelVelocity);
			if (m_skidmarks != null)
			{
				currentWheel.lastEmitDuration += deltaTime;
				// An ongoing trail adds segments only after 0.025 s has built up; a new trail
				// (lastSkidmark -1) is never delayed.
				if (m_aSkidmarkTime[wheelIdx] < 0.025f && currentWheel.lastSkidmark != -1)
				{
					m_aSkidmarkTime[wheelIdx] += deltaTime;
					currentWheel.skidmarkSmoke.loop = true;
					return;
				}
				// A zero accumulator falls back to this frame's time.
				float skidMarkTime = (m_aSkidmarkTime[wheelIdx] == 0f) ? deltaTime : m_aSkidmarkTime[wheelIdx];
				m_aSkidmarkTime[wheelIdx] = 0f;
				// Only drive wheels skid from braking, and only when not reversing; for example, a
				// wheel speed of 10 gives 3.
				float fBrakeSkid = (!m_vehicleCommand.isBraking || !currentWheel.isDriveWheel || m_vehicleCommand.isMovingBack) ? 0f : (currentWheel.wheelVelocity.magnitude * 0.3f);
				float fSlipRatio = v3RelativeVelocity.x / v3RelativeVelocity.z;
				fSlipRatio *= fSlipRatio;
				// Slip grows with the square of side-to-forward speed; steer 1, x 2 and z 10 give
				// 0.04 * 5 = 0.2, which does not skid.
				float fSlip = Mathf.Abs(m_vehicleCommand.steer) * fSlipRatio * 5f;
				float fSkidIntensity = Mathf.Max(fSlip, fBrakeSkid);
				float fSmokeThreshold = 0.6f;
				// Below both thresholds the trail ends and smoke may stop after emitting for over
				// 0.1 s.
				if (!(fSlip > 0.5f) && !(fBrakeSkid > 0.1f))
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
					if (fSkidIntensity > fSmokeThreshold)
					{
						// A slow brake skid below forward speed 10 lets smoke run out instead of
						// feeding it.
						if (v3RelativeVelocity.z < 10f && fBrakeSkid != 0f)
						{
							currentWheel.skidmarkSmoke.loop = false;
						}
						else
						{
							currentWheel.skidmarkSmoke.startSpeed = Mathf.Lerp(-m_carFxInfo.minSmokeParticlesSpeed, -m_carFxInfo.maxSmokeParticlesSpeed, (v3RelativeVelocity.z - m_carFxInfo.minSpeedToSmokeSpeed) / m_carFxInfo.minSpeedToSmokeSpeed);
							currentWheel.skidmarkSmoke.startSize = Mathf.Lerp(m_carFxInfo.minSmokeSize, m_carFxInfo.maxSmokeSize, fSkidIntensity - fSmokeThreshold);
							if (!currentWheel.skidmarkSmoke.isPlaying)
							{
								currentWheel.skidmarkSmoke.loop = true;
								currentWheel.skidmarkSmoke.Play();
							}
						}
					}
				}
				else if (v3RelativeVelocity.z < 10f && fBrakeSkid != 0f)
				{
					currentWheel.skidmarkSmoke.loop = false;
				}
				else if (fSkidIntensity > fSmokeThreshold && v3RelativeVelocity.z > 10f)
				{
					currentWheel.skidmarkSmoke.startSpeed = Mathf.Lerp(-m_carFxInfo.minSmokeParticlesSpeed, -m_carFxInfo.maxSmokeParticlesSpeed, (v3RelativeVelocity.z - m_carFxInfo.minSpeedToSmokeSpeed) / m_carFxInfo.minSpeedToSmokeSpeed);
					currentWheel.skidmarkSmoke.startSize = Mathf.Lerp(m_carFxInfo.minSmokeSize, m_carFxInfo.maxSmokeSize, fSkidIntensity - fSmokeThreshold);
					currentWheel.skidmarkSmoke.loop = true;
					currentWheel.skidmarkSmoke.Play();
				}
				currentWheel.lastEmitDuration = 0f;
				// Segment is placed ahead by the velocity over the accumulated time; the returned
				// index chains the next segment to this one.
				currentWheel.lastSkidmark = m_skidmarks.AddSkidMark(v3GroundPoint + m_rigidBody.velocity * skidMarkTime, m_lastRaycastHit.normal, fSlip + fBrakeSkid, currentWheel.lastSkidmark);
				m_carSoundManager.Skid(true, Mathf.Clamp01(Mathf.Max(fSlip, fBrakeSkid)));
			}
		}
		else if (m_skidmarks != null && m_isDisplayingEffects)
		{
			// Airborne: the trail breaks and the skid sound stops.
			currentWheel.lastSkidmark = -1;
			m_carSoundManager.Skid(false, 0f);
		}
	}
}
