using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity stores these effect settings inside the owning component.
/// </summary>
[Serializable]
public class CarFxInfo
{
	public ParticleSystem skidmarkSmokeFL;
	public ParticleSystem skidmarkSmokeFR;
	public ParticleSystem skidmarkSmokeRL;
	public ParticleSystem skidmarkSmokeRR;
	public float minSmokeParticlesSpeed;
	public float maxSmokeParticlesSpeed;
	public float minSpeedToSmokeSpeed;
	public float minSmokeSize;
	public float maxSmokeSize;
}
