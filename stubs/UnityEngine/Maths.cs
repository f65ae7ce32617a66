// Stand-in for the Unity engine (UnityEngine, 4.x API): vectors, colours, Mathf, Random, Time, Debug
// and the inspector attributes, with only the members the game and the example use.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }

		public void Scale(Vector2 scale) {
			x *= scale.x;
			y *= scale.y;
		}

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		/// <summary>
		/// Equality is exact in this stub, whereas Unity's Vector2 == treats vectors closer than a
		/// tiny distance as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
		/// <summary>
		/// This stub prints two decimals, whereas Unity prints one.
		/// </summary>
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized {
			get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; }
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color from, Color to, float t) {
			t = Mathf.Clamp01(t);
			return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		}
	}

	public struct Quaternion {
		/// <summary>
		/// Identity is an empty value with no components in this stub, unlike Unity's (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf {
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static int seed { set { generator = new System.Random(value); } }
		public static float value { get { return (float)generator.NextDouble(); } }

		public static int Range(int min, int max) {
			return max > min ? generator.Next(min, max) : min;
		}

		/// <summary>
		/// This stub never returns max, because value stays below 1; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (max - min) * value;
		}
	}

	public static class Time {
		internal static double now;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object message) {
			// Messages go to standard output in this stub, not to the engine's log.
			Console.WriteLine(message);
		}
	}

	public abstract class PropertyAttribute : Attribute { }

	public class RangeAttribute : PropertyAttribute {
		public readonly float min, max;

		public RangeAttribute(float min, float max) {
			this.min = min;
			this.max = max;
		}
	}

	public class HideInInspector : Attribute { }
}
