// Stand-in for Unity's built-in components and services (audio, animation, GUI, colliders,
// rigidbody, physics queries, input, time, log, gizmos), written from the game's calls. What
// Unity would show or play is printed.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] data;
		int frequency;

		public int samples { get; private set; }
		public int channels { get; private set; }
		public float length => (float)samples / frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}

		public bool GetData(float[] data, int offsetSamples) => Copy(this.data, offsetSamples * channels, data, 0);
		public bool SetData(float[] data, int offsetSamples) => Copy(data, 0, this.data, offsetSamples * channels);

		static bool Copy(float[] from, int fromIndex, float[] to, int toIndex)
		{
			Array.Copy(from, fromIndex, to, toIndex, Math.Min(from.Length - fromIndex, to.Length - toIndex));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		float endTime;

		public AudioClip clip;

		/// From the call until the delay and the clip's length have passed.
		public bool isPlaying => Time.time < endTime;

		public void Play() { PlayDelayed(0); }
		public void Stop() { endTime = 0; }

		public void PlayDelayed(float delay)
		{
			endTime = Time.time + delay + clip.length;
			Console.WriteLine("sound: " + gameObject.name + " plays " + clip.name);
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Only prints the object's name, whereas Unity's Animation.Play starts the default clip;
		/// nothing is animated here.
		/// </summary>
		public void Play() { Console.WriteLine("animation: " + gameObject.name); }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	/// An axis-aligned box around its transform's position; rotation and scale are left out.
	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual Vector3 halfSize => Vector3.zero;
		internal Vector3 Min(float grow) => transform.position - halfSize - new Vector3(grow, grow, grow);
		internal Vector3 Max(float grow) => transform.position + halfSize + new Vector3(grow, grow, grow);

		internal bool Overlaps(Collider other)
		{
			Vector3 min = Min(0), max = Max(0), otherMin = other.Min(0), otherMax = other.Max(0);
			for (int axis = 0; axis < 3; axis++)
			{
				if (min[axis] >= otherMax[axis] || otherMin[axis] >= max[axis]) return false;
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal override Vector3 halfSize => size / 2;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;

		internal override Vector3 halfSize => new Vector3(radius, height / 2, radius);
	}

	public class Rigidbody : Component
	{
		internal Vector3 acceleration;

		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool freezeRotation;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.VelocityChange) velocity += force;
			else acceleration += force / mass;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return SphereCast(origin, 0, direction, out hitInfo, distance, layerMask);
		}

		/// The nearest collider that the swept box of half-width radius meets; one around the start is
		/// not hit.
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 unit = direction.normalized;
			float nearest = distance;
			foreach (Collider collider in Engine.Active<Collider>())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
				Vector3 min = collider.Min(radius), max = collider.Max(radius);
				float enter = 0, leave = nearest;
				bool inside = true;
				for (int axis = 0; axis < 3 && enter <= leave; axis++)
				{
					inside &= origin[axis] > min[axis] && origin[axis] < max[axis];
					if (Math.Abs(unit[axis]) < 1e-6f)
					{
						if (origin[axis] < min[axis] || origin[axis] > max[axis]) enter = float.MaxValue;
						continue;
					}
					float near = (min[axis] - origin[axis]) / unit[axis], far = (max[axis] - origin[axis]) / unit[axis];
					enter = Math.Max(enter, Math.Min(near, far));
					leave = Math.Min(leave, Math.Max(near, far));
				}
				if (!inside && enter <= leave)
				{
					nearest = enter;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
		/// <summary>
		/// Returns the set value at once, whereas Unity smooths keyboard axes toward their target
		/// over several frames; movement here starts and stops instantly.
		/// </summary>
		public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
	}

	public static class Screen
	{
		/// <summary>
		/// A plain field here with no effect, whereas in Unity setting it shows or hides the
		/// cursor.
		/// </summary>
		public static bool showCursor;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		public static bool isPlaying => Engine.playing;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void ClearDeveloperConsole() { Console.WriteLine("(console cleared)"); }
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawCube(Vector3 center, Vector3 size) { Console.WriteLine("gizmo: " + color + " cube at " + center); }
	}
}
