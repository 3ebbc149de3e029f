// Stand-in for the UnityEngine engine's frame loop, which is not rebuilt here: the host calls
// Engine.Frame for each frame of 0.02 s, and Engine.NewScene before it builds a scene.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Engine {
		public const float frameTime = 0.02f;

		private class Coroutine {
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float wakeAt;
			public int frame;

			/// <summary>
			/// Runs to the next yield; false once the body has ended.
			/// </summary>
			public bool Step() {
				if(!body.MoveNext()) return false;
				WaitForSeconds wait = body.Current as WaitForSeconds;
				wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
				frame = Time.frameCount;
				return true;
			}
		}

		private static List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// Forgets every object and coroutine of the scene before, and sets the clock back to 0.
		/// </summary>
		public static void NewScene() {
			GameObject.all.Clear();
			coroutines.Clear();
			Time.time = 0;
			Time.frameCount = 0;
		}

		/// <summary>
		/// One frame: Start, Update and FixedUpdate on the enabled behaviours of active objects, the
		/// coroutines that are due, then gravity and velocities on the rigidbodies.
		/// </summary>
		public static void Frame() {
			Time.frameCount++;
			Time.deltaTime = frameTime;
			Time.time = Time.frameCount * frameTime;
			foreach(string message in new[] { "Start", "Update", "FixedUpdate" }) {
				foreach(MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
					// Start once, before the first Update.
					if(behaviour.enabled && behaviour.gameObject.activeInHierarchy && (message == "Start") != behaviour.started) {
						behaviour.started = true;
						behaviour.Call(message, null);
					}
				}
			}
			foreach(Coroutine coroutine in coroutines.ToArray()) {
				if(!coroutines.Contains(coroutine)) continue;
				bool due = coroutine.frame < Time.frameCount && Time.time >= coroutine.wakeAt - frameTime / 10;
				// A coroutine ends with its body, or when its object leaves the active hierarchy.
				if(!coroutine.owner.gameObject.activeInHierarchy || due && !coroutine.Step()) coroutines.Remove(coroutine);
			}
			foreach(Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				body.Move(frameTime);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body) {
			Coroutine coroutine = new Coroutine { owner = owner, name = name, body = body };
			if(coroutine.Step()) coroutines.Add(coroutine);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) {
			coroutines.RemoveAll(c => c.owner == owner && c.name == name);
		}
	}
}
