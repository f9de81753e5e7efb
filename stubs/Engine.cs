// Stand-in for the rest of Unity that the game uses (Time, Debug, QualitySettings, AnimationCurve,
// rendering, effects and sound components, StaticBatchingUtility): only the members the game, the
// example and the tests call, with Unity's meaning. Nothing is drawn or heard.
using System;

namespace UnityEngine
{
	/// <summary>The host sets these as it ticks the scene.</summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	public static class Debug
	{
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
	}

	public static class QualitySettings
	{
		private static int s_level;

		public static int GetQualityLevel() => s_level;
		public static void SetQualityLevel(int index) => s_level = index;
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between its keys, held at the first and last beyond them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time < keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Camera : Component { }

	public enum TouchScreenKeyboardType { Default }

	public class ParticleSystem : Component
	{
		/// <summary>Seconds a cycle lasts.</summary>
		private const float DURATION = 1f;
		private bool m_loop;
		private bool m_playing;
		private float m_cycleEnd;
		public float startSpeed;
		public float startSize;

		/// <summary>A system that does not loop plays to the end of its cycle.</summary>
		public bool isPlaying => m_playing && (m_loop || Time.time < m_cycleEnd);

		public bool loop
		{
			get => m_loop;
			set
			{
				m_playing = isPlaying;
				if (m_loop && !value)
				{
					m_cycleEnd = Time.time + DURATION;
				}
				m_loop = value;
			}
		}

		public void Play()
		{
			m_playing = true;
			m_cycleEnd = Time.time + DURATION;
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class StaticBatchingUtility
	{
		/// <summary>Marks the root and everything under it static.</summary>
		public static void Combine(GameObject staticBatchRoot)
		{
			staticBatchRoot.isStatic = true;
			for (int i = 0; i < staticBatchRoot.transform.childCount; i++)
			{
				Combine(staticBatchRoot.transform.GetChild(i).gameObject);
			}
		}
	}
}
