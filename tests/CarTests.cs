/*
 * Drives cars built by LevelScene on roads of tiles and checks how they behave, using the car's
 * Rigidbody, its Transform and private fields read through LevelScene.Get. Each test builds its
 * own scene, then feeds named inputs through scene.Drive or single frames through scene.Step
 * before it asserts on forward speed, gear, heading, position or effects. The scene list and the
 * clock are static, so SceneTest clears them after each test and the assembly runs the tests one
 * at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
	/// <summary>
	/// Eight straight pieces with no turn; TrackTests shows pieces 10 units apart, so this road
	/// runs about 80 units along z.
	/// </summary>
	private const string ROAD = "Straight@0,Straight@0,Straight@0,Straight@0,Straight@0,Straight@0,Straight@0,Straight@0";

	/// <summary>
	/// Forward speed is the velocity in the car's own frame along z, so it turns negative once the
	/// car rolls backwards.
	/// </summary>
	private static float Speed(LevelScene scene) => scene.Car.transform.InverseTransformDirection(scene.Car.GetComponent<Rigidbody>().velocity).z;

	private static int Gear(LevelScene scene) => (int)LevelScene.Get(scene.Car, "m_iCurrentGear");

	/// <summary>
	/// Euler angles come out in 0 to 360, so a turn to the left of about 30 degrees reads as about
	/// 330, which is why the left-turn check uses 270 to 350.
	/// </summary>
	private static float Heading(LevelScene scene) => scene.Car.transform.eulerAngles.y;

	[Fact]
	public void BoxThrottleFromStartRaisesSpeedAndClimbsGears()
	{
		LevelScene scene = LevelScene.Build("box", ROAD, 2);
		int[] gears = new int[6];
		float[] speeds = new float[6];
		for (int i = 0; i < 6; i++)
		{
			scene.Drive("throttle", 0.5f);
			gears[i] = Gear(scene);
			speeds[i] = Speed(scene);
		}
		// A sorted copy equal to the samples means the gear never dropped over the six half-second
		// samples, and the next line means it started in 0 and went through 1 and 2 without
		// skipping one.
		Assert.Equal(gears.OrderBy(g => g), gears);
		Assert.Equal(new[] { 0, 1, 2 }, gears.Distinct().Take(3));
		Assert.Equal(speeds.OrderBy(s => s), speeds);
		Assert.True(scene.Car.transform.position.z > 20f);
	}

	[Fact]
	public void BoxBrakingSlowsAndHeldAtAStopReversesAfterItsTime()
	{
		LevelScene scene = LevelScene.Build("box", ROAD, 2);
		scene.Drive("throttle", 2f);
		float before = Speed(scene);
		scene.Drive("brake", 0.5f);
		Assert.True(Speed(scene) < before / 2f, $"{before} -> {Speed(scene)}");
		float stopped = -1f;
		// Holds the brake one frame at a time, noting the first time the speed drops under 0.5,
		// until the car switches to moving back; the 10-second limit stops the loop if that never
		// happens.
		while (!scene.Car.m_vehicleCommand.isMovingBack && Time.time < 10f)
		{
			scene.Step(0f, 0f, true);
			stopped = stopped < 0f && Mathf.Abs(Speed(scene)) < 0.5f ? Time.time : stopped;
		}
		// Reverse must start between 1 and 1.1 seconds after the car came to a stop.
		Assert.InRange(Time.time - stopped, 1f, 1.1f);
		scene.Drive("brake", 1f);
		Assert.True(Speed(scene) < -1f && Gear(scene) == -1);
	}

	[Fact]
	public void BoxSteersAtSpeedToTheSideSteeredButNotBelowOneUnitASecond()
	{
		LevelScene scene = LevelScene.Build("box", ROAD, 2);
		scene.Drive("right", 1f);
		// Steering while standing still leaves the heading at 0, to three decimals.
		Assert.Equal(0f, Heading(scene), 3);
		scene.Drive("throttle", 2f);
		scene.Drive("throttle+right", 0.5f);
		Assert.InRange(Heading(scene), 10f, 90f);
		scene.Drive("throttle+left", 1f);
		Assert.InRange(Heading(scene), 270f, 350f);
	}

	[Fact]
	public void BoxPastTheEndOfTheRoadIsAirborneWithNoDrive()
	{
		LevelScene scene = LevelScene.Build("box", "Straight@0", 2);
		// Keeps full throttle while wheel 0 is grounded and for at least the first half second, so
		// the loop ends only once the car has run off the single 10-unit piece.
		while (scene.Car.IsWheelGrounded(0) || Time.time < 0.5f)
		{
			scene.Step(1f, 0f, false);
		}
		Assert.True(scene.Car.transform.position.z > 14f);
		float speed = Speed(scene);
		scene.Drive("throttle", 0.5f);
		// Throttle in the air must leave the forward speed unchanged to two decimals, while the
		// car keeps falling below the road.
		Assert.Equal(speed, Speed(scene), 2);
		Assert.True(scene.Car.transform.position.y < -1f);
	}

	[Fact]
	public void BoxGainsLessSpeedOnTheSurfaceWithAThrottleHandicap()
	{
		LevelScene scene = LevelScene.Build("box", ROAD, 2);
		scene.Drive("throttle", 2f);
		float onAsphalt = Speed(scene);
		// Same eight pieces but curved; the car must reach less than three quarters of its speed
		// on the straight road.
		scene = LevelScene.Build("box", ROAD.Replace("Straight", "Curve"), 2);
		scene.Drive("throttle", 2f);
		Assert.True(Speed(scene) < onAsphalt * 0.75f, $"{Speed(scene)} against {onAsphalt}");
	}

	[Theory]
	[InlineData(2, true)]
	[InlineData(0, false)]
	public void BoxHardTurnAtSpeedLaysSkidMarksWithSmokeAndSound(int quality, bool effects)
	{
		LevelScene scene = LevelScene.Build("box", ROAD, quality);
		scene.Drive("throttle", 3f);
		scene.Drive("throttle+right", 1f);
		// Quality 2 must give skid marks, playing particles and car sound after a hard turn, and
		// quality 0 none of them.
		Assert.Equal(effects, (int)LevelScene.Get(CESkidmarks.Instance, "m_numMarks") > 0);
		Assert.Equal(effects, Object.FindObjectsOfType<ParticleSystem>().Any(p => p.isPlaying));
		Assert.Equal(effects, scene.Car.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void GearFollowsTheForwardSpeedAndIsMinusOneMovingBack()
	{
		LevelScene scene = LevelScene.Build("box", ROAD, 2);
		Rigidbody body = scene.Car.GetComponent<Rigidbody>();
		// Sets the velocity directly and runs one Update, so the gear comes from speed alone with
		// no physics step; for example 12 gives gear 2 and 40 gives gear 3.
		int GearAt(float speed)
		{
			body.velocity = new Vector3(0f, 0f, speed);
			scene.Car.gameObject.SendMessage("Update");
			return Gear(scene);
		}
		Assert.Equal(new[] { 0, 2, 3 }, new[] { GearAt(0f), GearAt(12f), GearAt(40f) });
		scene.Car.m_vehicleCommand.isMovingBack = true;
		// Gear -1 is expected only once isMovingBack is set.
		Assert.Equal(-1, GearAt(-2f));
	}

	[Fact]
	public void SimpleCarMovesTurnsAndStaysOnTheRoad()
	{
		LevelScene scene = LevelScene.Build("simple", ROAD, 2);
		scene.Drive("throttle+right", 1.5f);
		Transform car = scene.Car.transform;
		Assert.True(car.position.z > 5f && Gear(scene) > 0);
		Assert.InRange(Heading(scene), 5f, 90f);
		Assert.InRange(car.position.y, -0.05f, 0.01f);
	}

	[Fact]
	public void SpringCarFollowsItsPilotAndBuildsItOnce()
	{
		LevelScene scene = LevelScene.Build("spring", ROAD, 2);
		scene.Drive("throttle", 1f);
		// Exactly one kinematic body must exist after driving: the pilot the spring car built,
		// named "Car-spring" and joined to the car's SpringJoint.
		Rigidbody pilot = Assert.Single(Object.FindObjectsOfType<Rigidbody>(), b => b.isKinematic);
		Assert.Equal("Car-spring", pilot.name);
		Assert.Same(pilot, scene.Car.GetComponent<SpringJoint>().connectedBody);
		float car = scene.Car.transform.position.z, ahead = pilot.transform.position.z;
		Assert.True(car > 5f && Mathf.Abs(ahead - car) < 1f, $"car {car}, pilot {ahead}");
		Assert.True(Speed(scene) > 20f, $"speed {Speed(scene)}");

		// With driving switched off, further throttle must neither build a second pilot nor move
		// the existing one.
		scene.Car.m_drivingState = CEIVehicleBehaviour.DrivingState.OFF;
		scene.Drive("throttle", 0.5f);
		Assert.Single(Object.FindObjectsOfType<Rigidbody>(), b => b.isKinematic);
		Assert.Equal(ahead, pilot.transform.position.z, 3);

		// Destroying the car must also remove its pilot from the scene.
		Object.DestroyImmediate(scene.Car.gameObject);
		Assert.DoesNotContain(Object.FindObjectsOfType<Rigidbody>(), b => b.isKinematic);
	}

	[Fact]
	public void SpringCarDrivesAPilotBodyAssignedBeforehand()
	{
		LevelScene scene = LevelScene.Build("spring", ROAD, 2);
		// A kinematic pilot put into m_linkedBody and the joint before driving must be used and
		// moved along the road with the car.
		Rigidbody pilot = new GameObject("Pilot").AddComponent<Rigidbody>();
		pilot.isKinematic = true;
		pilot.transform.position = scene.Car.transform.position - Vector3.up;
		LevelScene.Set(scene.Car, "m_linkedBody", pilot);
		scene.Car.GetComponent<SpringJoint>().connectedBody = pilot;
		scene.Drive("throttle", 1f);
		Assert.True(scene.Car.transform.position.z > 5f && pilot.transform.position.z > 5f);
	}
}
