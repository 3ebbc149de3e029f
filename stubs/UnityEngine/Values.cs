// Stand-in for the UnityEngine engine's value types and maths, which are not rebuilt here. Turns are
// kept as Euler angles within 0..360, as the scripts turn only about z.
namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3();

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion {
		public Vector3 eulerAngles { get; private set; }

		public static Quaternion identity => new Quaternion();

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };

		private static float Wrap(float angle) => (angle % 360 + 360) % 360;
	}

	public static class Mathf {
		public const float Rad2Deg = 57.29578f;

		public static float Min(float a, float b) => a < b ? a : b;

		public static int Min(int a, int b) => a < b ? a : b;
	}

	public static class Random {
		private static System.Random generator = new System.Random();

		/// <summary>
		/// From min up to max, max excluded; min when the range is empty.
		/// </summary>
		public static int Range(int min, int max) => min < max ? generator.Next(min, max) : min;

		public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
	}
}
