/*
 * Drives the car indirectly through a kinematic helper body that the serialized SpringJoint is
 * connected to, so moving the helper lets the joint's spring drag the jointed body after it.
 * Update picks the gear from the car's local velocity. FixedUpdate makes sure the helper exists,
 * then CalculateEnginePower sets m_targetSpeed, ApplyThrottle scales it and eases the helper's
 * forward speed, and ApplySteering yaws the helper. The driving steps need m_linkedBody and
 * m_linkedBodyTransform, and m_lastSpeed carries the helper's speed from one step to the next.
 */
using System;
using UnityEngine;

public class CECarBehaviourSpring : CEIVehicleBehaviour
{
    [SerializeField]
    float m_height = 0;

    [SerializeField]
    Rigidbody m_linkedBody = null;
    /// <summary>
    /// Cached helper transform, set by CreatePilotBody or on the first FixedUpdate.
    /// </summary>
    Transform m_linkedBodyTransform;

    [SerializeField]
    SpringJoint m_springJoint = null;

    [SerializeField]
    SpringParameters m_springParameters = null;

    private Vector3 m_lastForceApplied;
    /// <summary>
    /// Recomputed by CalculateEnginePower every driving step, so the handicap scaling in
    /// ApplyThrottle never compounds.
    /// </summary>
    private float m_targetSpeed;
    private float m_lastSpeed;
    /// <summary>
    /// Filled by SetupWheels with front wheels first, then rear wheels.
    /// </summary>
    private CESimpleWheel[] m_aWheels;

    [SerializeField]
    protected CarFxInfo m_carFxInfo;

    #region Init
    /// <summary>
    /// Snaps the car to m_height and clears both speeds so driving starts from rest.
    /// </summary>
    public override void InitializeComponent()
    {
        InitCommon();

        Vector3 v3Position = m_transform.position;
        v3Position.y = m_height;
        m_transform.position = v3Position;

        m_targetSpeed = 0f;
        m_lastSpeed = 0f;

        m_vehicle = GetComponent<CEVehicle>();
    }

    /// <summary>
    /// Destroys the helper body with the car, and drops references so the wheel array and linked
    /// objects are not held after the car is gone.
    /// </summary>
    void OnDestroy()
    {
        if (m_aWheels != null)
        {
            for (int a = 0; a < m_aWheels.Length; a++)
            {
                m_aWheels[a] = null;
            }
            m_aWheels = null;
        }

        // The helper is created with no parent, so it is not removed with the car and must be
        // destroyed here.
        if (m_linkedBody != null)
        {
            Destroy(m_linkedBody.gameObject);
        }
        m_linkedBody = null;
        m_springParameters = null;
        m_springJoint = null;
        m_linkedBodyTransform = null;
        m_carFxInfo = null;
    }

    private void SetupWheels()
    {
        int iTotalWheels = m_frontWheels.Length + m_rearWheels.Length;

        m_aWheels = new CESimpleWheel[iTotalWheels];

        // With two front and two rear wheels, indices 0 to 3 get the FL, FR, RL and RR smoke in
        // that order.
        int j = 0;
        foreach (Transform trWheel in m_frontWheels)
        {
            m_aWheels[j] = SetupWheel(trWheel, true);
            if (j == 0)
                m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeFL;
            else
                m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeFR;
            j++;
        }

        foreach (Transform trWheel in m_rearWheels)
        {
            m_aWheels[j] = SetupWheel(trWheel, false);
            if (j == 2)
                m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeRL;
            else
                m_aWheels[j].skidmarkSmoke = m_carFxInfo.skidmarkSmokeRR;
            j++;
        }
    }

    private CESimpleWheel SetupWheel(Transform trWheel, bool bIsFrontWheel)
    {
        // The collider is looked up as a direct child of the car, named after the wheel plus
        // "Collider".
        Transform trWheelCollider = m_transform.FindChild(trWheel.name + "Collider");
        SphereCollider simpleCollider = trWheelCollider.GetComponent<SphereCollider>();

        CESimpleWheel wheel = new CESimpleWheel();
        wheel.simpleCollider = simpleCollider;
        wheel.colliderTransform = trWheelCollider;
        wheel.wheelGraphicTransform = trWheel;
        wheel.wheelGraphicTransformParent = trWheel.parent;
        wheel.tireGraphicTransform = wheel.wheelGraphicTransform;

        // Front wheels only steer and rear wheels only drive.
        if (bIsFrontWheel)
            wheel.isSteerWheel = true;
        else
            wheel.isDriveWheel = true;

        return wheel;
    }
    #endregion

    #region Driving
    private void Update()
    {
        if (m_drivingState == DrivingState.OFF)
            return;

        // The z component of the local velocity is the forward speed used for gear choice.
        Vector3 v3RelativeVelocity = m_transform.InverseTransformDirection(m_rigidBody.velocity);

        UpdateGear(v3RelativeVelocity);
    }

    private void FixedUpdate()
    {
        // The helper body is created once if absent, also when the car was started before its
        // first physics step. One assigned beforehand lends its transform. The driving steps below
        // rely on both.
        if (m_linkedBody == null)
        {
            CreatePilotBody();
        }
        else if (m_linkedBodyTransform == null)
        {
            m_linkedBodyTransform = m_linkedBody.transform;
        }

        if (m_drivingState == DrivingState.OFF)
        {
            return;
        }
        else
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so 0.02 at timeScale 0.5 gives
            // 0.01.
            float fFixedDeltaTime = Time.deltaTime * Time.timeScale;

            Vector3 v3RelativeVelocity = m_transform.InverseTransformDirection(m_rigidBody.velocity);

            CalculateEnginePower(v3RelativeVelocity);

            ApplyThrottle(v3RelativeVelocity, fFixedDeltaTime);

            ApplySteering(v3RelativeVelocity, fFixedDeltaTime);
        }
    }

    private void CalculateEnginePower(Vector3 v3RelativeVelocity)
    {
        if (m_vehicleCommand.isMovingBack)
        {
            // Reverse is capped by gear 0's top speed: with a max of 5, moving at z = -6 cuts
            // power to 0.
            if (v3RelativeVelocity.z < -m_gearsInfo.m_gears[0].maxGearSpeed)
            {
                m_targetSpeed = 0f;
            }
            else
            {
                m_targetSpeed = m_gearsInfo.m_reverseForce;
            }
            return;
        }
        else
        {
            // Only braking without a drift cuts power; braking while drifting keeps the engine
            // force.
            if (!(m_vehicleCommand.isBraking && !m_isDrifting))
            {
                if (m_iCurrentGear > 0)
                {
                    if (m_iCurrentGear == m_gearsInfo.m_gearsNumber - 1 && v3RelativeVelocity.z > m_gearsInfo.m_topSpeed)
                    {
                        m_targetSpeed = 0f;
                    }
                    else
                    {
                        float fGearMinSpeed = m_gearsInfo.m_gears[m_iCurrentGear - 1].maxGearSpeed;
                        float fGearRange = m_gearsInfo.m_gears[m_iCurrentGear].maxGearSpeed - fGearMinSpeed;

                        // Maps speed into the gear's band, which starts at a fraction of the
                        // previous gear's max. For example, previous max 20, current max 40,
                        // fraction 0.8 and z = 26 give (26 − 16) / 20 = 0.5.
                        float fT = Mathf.Clamp01((v3RelativeVelocity.z - (fGearMinSpeed * m_gearsInfo.m_maxSpeedPercentNextGear)) / fGearRange);

                        m_targetSpeed = m_gearsInfo.m_gears[m_iCurrentGear].torque.Evaluate(fT) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
                    }
                }
                else if (m_iCurrentGear == 0)
                {
                    // Gear 0 reads gear 1's curve, floored at m_accelerationAtStart, so the car
                    // still gets force at standstill.
                    float fT = v3RelativeVelocity.z / m_gearsInfo.m_gears[1].maxGearSpeed;

                    m_targetSpeed = m_gearsInfo.m_gears[1].torque.Evaluate(Mathf.Max(fT, m_gearsInfo.m_accelerationAtStart)) * m_gearsInfo.m_accelerationMultiplier * m_gearsInfo.m_gears[m_iCurrentGear].torqueMultiplier;
                }
                else if (m_iCurrentGear < 0)
                {
                    m_targetSpeed = 0f;
                }
            }
            else
            {
                m_targetSpeed = 0f;
            }
        }

        // Power is reduced only past 20% of the maximum drift angle; reversing returns earlier and
        // is never reduced.
        if (m_isDrifting && m_driftInfo.m_currentDriftAngle > m_driftInfo.m_maxDriftAngle * 0.2f)
        {
            m_targetSpeed *= m_driftInfo.m_driftMotorForceMultiplier;
        }
    }

    private void ApplyThrottle(Vector3 v3RelativeVelocity, float fixedDeltaTime)
    {
        if (m_fieldType != null)
        {
            m_targetSpeed = m_fieldType.throttleHandicap * m_targetSpeed;
        }

        float fNewMoveSpeed = m_lastSpeed;

        // Both branches add the same amount, so the helper speed moves by half the gap between the
        // target and the actual forward speed. For example, last 10, target 20 and actual 12 give
        // 10 + 4 = 14, which the next step starts from.
        if (m_lastSpeed > m_targetSpeed)
        {
            fNewMoveSpeed += (m_targetSpeed - v3RelativeVelocity.z) * 0.5f;
        }
        else if (m_lastSpeed < m_targetSpeed)
        {
            fNewMoveSpeed += (m_targetSpeed - v3RelativeVelocity.z) * 0.5f;
        }
        // When the last speed equals the target, neither branch runs and the speed holds.
        m_lastSpeed = fNewMoveSpeed;

        // Moves the kinematic helper along its own forward by speed times step, for example 14 ×
        // 0.02 = 0.28 units.
        m_linkedBody.MovePosition(m_linkedBodyTransform.position + (fNewMoveSpeed * m_linkedBodyTransform.forward * fixedDeltaTime));
    }

    private void ApplySteering(Vector3 v3RelativeVelocity, float fixedDeltaTime)
    {
        float fFieldSteerHandicap = 1f;
        if (m_fieldType != null)
            fFieldSteerHandicap = m_fieldType.steerHandicap;

        // The turn rate depends on the full velocity magnitude, not just the forward component.
        float fSpeedToTurn = EvaluateSpeedToTurn(m_rigidBody.velocity.magnitude);
        // The brake turn multiplier applies only when braking forward, not when reversing.
        float fTurnMultiplier = (!m_vehicleCommand.isBraking || m_vehicleCommand.isMovingBack) ? 1f : m_brakeInfo.m_turnMuliplier;

        if (m_isDrifting)
        {
            fTurnMultiplier *= m_driftInfo.m_steerAngleMultiplier;
        }

        // Yaw is in degrees: steer 1, all multipliers 1 and a step of 0.02 give 0.1 degrees.
        Quaternion q = Quaternion.Euler(5f * m_vehicleCommand.steer * fSpeedToTurn * fTurnMultiplier * fFieldSteerHandicap * fixedDeltaTime * Vector3.up);
        // Multiplying on the right rotates the helper about its own up axis.
        m_linkedBody.MoveRotation(m_linkedBody.rotation * q);
    }

    public override bool IsWheelGrounded(int wheelIdx)
    {
        // Every index reports grounded; no wheel contact is checked.
        return true;
    }

    /// <summary>
    /// Each call makes a new helper that starts the spring height below the car and faces the same
    /// way. It is kinematic and has no gravity, so only the script moves it.
    /// </summary>
    [ContextMenu("Create Pilot Body")]
    public void CreatePilotBody()
    {
        GameObject linkedBodyObject = new GameObject(this.gameObject.name + "-spring");
        linkedBodyObject.layer = 4;
        m_linkedBodyTransform = linkedBodyObject.transform;

        // m_transform can still be null here, for example when this runs from the context menu.
        if (m_transform == null)
        {
            m_transform = transform;
        }

        m_linkedBodyTransform.forward = m_transform.forward;
        m_linkedBodyTransform.position = m_transform.position - Vector3.up * m_springParameters.height;

        linkedBodyObject.AddComponent<BoxCollider>();
        m_linkedBody = linkedBodyObject.AddComponent<Rigidbody>();
        m_linkedBody.isKinematic = true;
        m_linkedBody.useGravity = false;

        // Requires m_springJoint to be assigned in the inspector.
        m_springJoint.connectedBody = m_linkedBody;
    }
    #endregion

    #region Internal Classes
    [Serializable]
    public class SpringParameters
    {
        /// <summary>
        /// Distance below the car at which the helper body is spawned.
        /// </summary>
        public float height = 1f;
    }
    #endregion
}
