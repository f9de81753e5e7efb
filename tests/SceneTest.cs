using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its level through the example's scene; the scene and the clock are cleared after it.
/// </summary>
public abstract class SceneTest : IDisposable
{
	public void Dispose() => LevelScene.Clear();

	protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
		Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
}
