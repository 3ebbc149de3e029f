// Stand-in for the UnityEngine engine's physics and sound, which are not rebuilt here: rigidbodies
// fall and move by their velocity each frame, with no collision detection (the host sends
// OnTriggerEnter itself), and a clip played writes its name, as there is no sound device.
namespace UnityEngine {
	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public enum RigidbodyConstraints {
		None,
		FreezeAll
	}

	public enum ForceMode {
		VelocityChange
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		/// <summary>
		/// Radians per second, as the engine has it.
		/// </summary>
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(float x, float y, float z, ForceMode mode) {
			velocity = velocity + new Vector3(x, y, z);
		}

		public void AddTorque(float x, float y, float z, ForceMode mode) {
			angularVelocity = angularVelocity + new Vector3(x, y, z);
		}

		/// <summary>
		/// A frozen body neither falls nor moves.
		/// </summary>
		internal void Move(float deltaTime) {
			if(constraints == RigidbodyConstraints.FreezeAll) return;
			if(useGravity) velocity = velocity + Physics.gravity * deltaTime;
			transform.localPosition = transform.localPosition + velocity * deltaTime;
			transform.Rotate(angularVelocity * (Mathf.Rad2Deg * deltaTime));
		}
	}

	public class Collider : Component {
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public bool mute;

		public void PlayOneShot(AudioClip clip) {
			System.Console.WriteLine("sound: " + clip.name);
		}
	}
}
