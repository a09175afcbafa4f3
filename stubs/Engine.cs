// Stand-in for the host's part of Unity: the scene, the frame loop that sends the scripts their
// messages, runs coroutines and a plain physics step, carries out Destroy, and prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float wakeTime;
			public int frame;
		}

		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static string screen = "";
		static int frameCount;
		internal static List<Object> destroyed = new List<Object>();

		public static List<GameObject> objects = new List<GameObject>();
		/// False plays the editor: only [ExecuteInEditMode] scripts run, and gizmos are drawn.
		public static bool playing = true;
		/// Keys pressed for the next frame only.
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// Empties the scene for a new one.
		public static void Clear()
		{
			objects.Clear();
			routines.Clear();
			touching.Clear();
			destroyed.Clear();
			keys.Clear();
			axes.Clear();
			screen = "";
			Time.time = 0;
			playing = true;
		}

		/// One frame of the given length.
		public static void Step(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
			{
				script.awoken = true;
				Call(script, "Awake", null);
			}
			foreach (MonoBehaviour script in Scripts().Where(s => s.awoken && !s.started && s.enabled))
			{
				script.started = true;
				Call(script, "Start", null);
			}
			if (playing)
			{
				Broadcast("FixedUpdate");
				PhysicsStep(seconds);
			}
			Broadcast("Update");
			foreach (Routine routine in routines.Where(r => r.frame < frameCount && Time.time >= r.wakeTime).ToList())
			{
				if (routine.owner.gameObject.activeInHierarchy) Resume(routine);
				else routines.Remove(routine);
			}
			if (!playing)
			{
				foreach (MonoBehaviour script in Active<MonoBehaviour>()) Call(script, "OnDrawGizmos", null);
			}
			foreach (Object obj in destroyed)
			{
				if (obj is GameObject gameObject)
				{
					gameObject.destroyed = true;
					objects.Remove(gameObject);
				}
				else if (obj is Component component) component.gameObject.components.Remove(component);
			}
			destroyed.Clear();
			PrintScreen();
			keys.Clear();
		}

		internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		static IEnumerable<MonoBehaviour> Scripts() => Active<MonoBehaviour>().Where(s => playing || s.GetType().IsDefined(typeof(ExecuteInEditMode), true));

		static void Broadcast(string methodName)
		{
			foreach (MonoBehaviour script in Scripts().Where(s => s.started && s.enabled)) Call(script, methodName, null);
		}

		/// To the enabled scripts of an active object.
		internal static void Send(GameObject target, string methodName, object argument)
		{
			if (!target.activeInHierarchy) return;
			foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList()) Call(script, methodName, argument);
		}

		/// Calls the method by name, public or not, with or without its argument; what it throws is
		/// printed as an error.
		internal static void Call(Component script, string methodName, object argument)
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method == null) return;
			try
			{
				method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		/// null, 0 and WaitForEndOfFrame resume in the next frame, WaitForSeconds after its seconds.
		static void Resume(Routine routine)
		{
			try
			{
				if (routine.body.MoveNext())
				{
					routine.frame = frameCount;
					routine.wakeTime = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
			routines.Remove(routine);
		}

		/// Velocity takes the forces and gravity; the body moves axis by axis, and a move into a
		/// solid collider is undone, that velocity zeroed and OnCollisionStay sent to both.
		static void PhysicsStep(float seconds)
		{
			List<Collider> colliders = Active<Collider>();
			foreach (Rigidbody body in Active<Rigidbody>())
			{
				Collider own = body.GetComponent<Collider>();
				body.velocity += (body.acceleration + (body.useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * seconds;
				body.acceleration = Vector3.zero;
				for (int axis = 0; axis < 3; axis++)
				{
					Vector3 start = body.transform.position, moved = start, velocity = body.velocity;
					moved[axis] += velocity[axis] * seconds;
					body.transform.position = moved;
					Collider hit = own == null ? null : colliders.Find(c => c != own && !c.isTrigger && own.Overlaps(c));
					if (hit == null) continue;
					body.transform.position = start;
					velocity[axis] = 0;
					body.velocity = velocity;
					Send(body.gameObject, "OnCollisionStay", null);
					Send(hit.gameObject, "OnCollisionStay", null);
				}
				foreach (Collider trigger in colliders.Where(c => own != null && c.isTrigger && c != own))
				{
					if (!own.Overlaps(trigger)) touching.Remove((own, trigger));
					else if (touching.Add((own, trigger)))
					{
						Send(body.gameObject, "OnTriggerEnter", trigger);
						Send(trigger.gameObject, "OnTriggerEnter", own);
					}
				}
			}
		}

		/// Prints the visible GUITexts and GUITextures on one line when they change.
		static void PrintScreen()
		{
			IEnumerable<string> shown = Active<Behaviour>().Where(b => b.enabled).Select(b =>
				b is GUIText text && text.color.a > 0 && text.text != "" ? text.text.Replace("\n", " / ")
				: b is GUITexture texture && texture.color.a > 0 ? "[" + texture.gameObject.name + "]" : null);
			string now = string.Join(" | ", shown.Where(s => s != null));
			if (now == screen) return;
			screen = now;
			Console.WriteLine("screen: " + now);
		}
	}
}
