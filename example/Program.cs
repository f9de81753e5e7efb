using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the level as Unity would, prints the track as built, then drives the car through the
/// phases given, printing its state every half second.
/// </summary>
public static class Program
{
	private const string USAGE = "usage: example <box|simple|spring> <Tile@rotation,...> [quality=N] [action:seconds ...]";

	public static int Main(string[] args)
	{
		// Makes the invariant culture the default, so parsed and printed numbers do not depend on
		// the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length < 2)
		{
			Console.WriteLine(USAGE);
			// Exit code 2 means bad usage; 1 means the level or a phase was rejected with an
			// ArgumentException.
			return 2;
		}
		// Quality is recognised only as the third argument; "quality=" is 8 characters, hence
		// Substring(8), and it defaults to 3.
		bool hasQuality = args.Length > 2 && args[2].StartsWith("quality=");
		try
		{
			LevelScene scene = LevelScene.Build(args[0], args[1], hasQuality ? int.Parse(args[2].Substring(8)) : 3);
			PrintTrack(scene);
			// Phases start right after the quality argument when there is one.
			for (int i = hasQuality ? 3 : 2; i < args.Length; i++)
			{
				string[] phase = args[i].Split(':');
				Console.WriteLine($"-- {phase[0]} for {phase[1]} s");
				scene.Drive(phase[0], float.Parse(phase[1], CultureInfo.InvariantCulture), () => PrintCar(scene));
			}
			return 0;
		}
		catch (ArgumentException e)
		{
			Console.WriteLine(e.Message);
			return 1;
		}
		finally
		{
			// Runs on every exit path, so the static scene is cleared even after an error.
			LevelScene.Clear();
		}
	}

	private static void PrintTrack(LevelScene scene)
	{
		Transform track = scene.Track.transform;
		int scenery = 0;
		for (int i = 0; i < track.childCount; i++)
		{
			Transform tile = track.GetChild(i);
			CEWaterMesh water = tile.GetComponent<CEWaterMesh>();
			// Children without a CEWaterMesh, such as the starting line, are not tiles.
			if (water == null)
			{
				continue;
			}
			Transform root = water.m_waterMeshRoot;
			// A negative z scale on the water root is reported as flipped.
			Console.WriteLine($"tile {tile.name} at {tile.position}, turned {tile.localEulerAngles.y:F0}; water {(root.localScale.z < 0f ? "flipped" : "as built")}, turned {root.localEulerAngles.y:F0}");
			for (int j = 0; j < tile.childCount; j++)
			{
				// Scenery is counted as the tile's children that carry a Renderer.
				scenery += tile.GetChild(j).GetComponent<Renderer>() != null ? 1 : 0;
			}
		}
		Console.WriteLine($"scenery objects: {scenery}");
		CEStartingPositionsContainer slots = scene.Container.m_startingPositions;
		Transform line = slots.transform.parent;
		Console.WriteLine($"starting line {line.name} at {line.position} under {line.parent.name}; its {slots.transform.childCount} slots held by the track container");
		Texture texture = scene.SceneryMaterial.mainTexture;
		Console.WriteLine($"texture on the scenery material: {(texture == null ? "none" : texture.name)}");
		Console.WriteLine($"track batched: {(scene.Track.isStatic ? "yes" : "no")}");
		Console.WriteLine($"car {scene.Car.GetType().Name} at {scene.Car.transform.position}, {scene.Car.m_drivingState}");
	}

	private static void PrintCar(LevelScene scene)
	{
		CEIVehicleBehaviour car = scene.Car;
		Transform t = car.transform;
		// Forward speed in the car's own frame; it is negative when moving backwards.
		float speed = t.InverseTransformDirection(car.GetComponent<Rigidbody>().velocity).z;
		string line = $"t={Time.time:F1} gear {LevelScene.Get(car, "m_iCurrentGear")} speed {speed:F1} at {t.position} heading {t.eulerAngles.y:F0}"
			+ $" grounded {YesNo(car.IsWheelGrounded(0))} drifting {YesNo((bool)LevelScene.Get(car, "m_isDrifting"))} back {YesNo(car.m_vehicleCommand.isMovingBack)}";
		if (car is CECarBehaviourBox)
		{
			int smoking = Object.FindObjectsOfType<ParticleSystem>().Count(p => p.isPlaying);
			line += $" | skid marks {LevelScene.Get(CESkidmarks.Instance, "m_numMarks")} smoke {smoking}/4 skid sound {YesNo(car.GetComponent<AudioSource>().isPlaying)}";
		}
		Console.WriteLine(line);
	}

	private static string YesNo(bool value) => value ? "yes" : "no";
}
