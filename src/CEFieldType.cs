using System;
using UnityEngine;

/// <summary>
/// How the road surface made of material handicaps a car.
/// </summary>
[Serializable]
public class CEFieldType
{
	public PhysicMaterial material;
	public float brakeForce;
	public float throttleHandicap;
	public float steerHandicap;
}
