using UnityEngine;

/// <summary>
/// A wheel known by its graphics only. lastSkidmark is -1 while it lays no mark.
/// </summary>
public class CENoColliderWheel
{
	public Transform wheelGraphicTransform;
	public Transform wheelGraphicTransformParent;
	public Transform tireGraphicTransform;
	public bool isSteerWheel;
	public bool isDriveWheel;
	public ParticleSystem skidmarkSmoke;
	public Vector3 lastGroundNormal;
	public Vector3 wheelVelocity;
	public Vector3 groundSpeed;
	public float lastEmitDuration;
	public int lastSkidmark = -1;
	public int consecutiveSkidmarkRequest;
}
