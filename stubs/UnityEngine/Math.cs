// Stand-in for the Unity engine's math types: Vector2, Vector3, Color, Mathf and Random.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x_p, float y_p) { x = x_p; y = y_p; }

		public static Vector2 operator +(Vector2 a_p, Vector2 b_p) { return new Vector2(a_p.x + b_p.x, a_p.y + b_p.y); }
		public static Vector2 operator -(Vector2 a_p, Vector2 b_p) { return new Vector2(a_p.x - b_p.x, a_p.y - b_p.y); }
		public static Vector2 operator *(Vector2 a_p, float d_p) { return new Vector2(a_p.x * d_p, a_p.y * d_p); }

		public static implicit operator Vector3(Vector2 v_p) { return new Vector3(v_p.x, v_p.y, 0f); }
		public static implicit operator Vector2(Vector3 v_p) { return new Vector2(v_p.x, v_p.y); }

		public static float Distance(Vector2 a_p, Vector2 b_p)
		{
			float dx = a_p.x - b_p.x, dy = a_p.y - b_p.y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x_p, float y_p, float z_p) { x = x_p; y = y_p; z = z_p; }
		public Vector3(float x_p, float y_p) : this(x_p, y_p, 0f) { }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public static Vector3 operator +(Vector3 a_p, Vector3 b_p) { return new Vector3(a_p.x + b_p.x, a_p.y + b_p.y, a_p.z + b_p.z); }
		public static Vector3 operator -(Vector3 a_p, Vector3 b_p) { return new Vector3(a_p.x - b_p.x, a_p.y - b_p.y, a_p.z - b_p.z); }
		public static Vector3 operator -(Vector3 a_p) { return new Vector3(-a_p.x, -a_p.y, -a_p.z); }
		public static Vector3 operator *(Vector3 a_p, float d_p) { return new Vector3(a_p.x * d_p, a_p.y * d_p, a_p.z * d_p); }
		public static Vector3 operator /(Vector3 a_p, float d_p) { return new Vector3(a_p.x / d_p, a_p.y / d_p, a_p.z / d_p); }

		public static float Distance(Vector3 a_p, Vector3 b_p)
		{
			float dx = a_p.x - b_p.x, dy = a_p.y - b_p.y, dz = a_p.z - b_p.z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r_p, float g_p, float b_p, float a_p) { r = r_p; g = g_p; b = b_p; a = a_p; }
		public Color(float r_p, float g_p, float b_p) : this(r_p, g_p, b_p, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public static float Abs(float f_p) { return Math.Abs(f_p); }
		public static int Abs(int i_p) { return Math.Abs(i_p); }
		public static float Pow(float f_p, float p_p) { return (float)Math.Pow(f_p, p_p); }
		public static float Sin(float f_p) { return (float)Math.Sin(f_p); }
		public static float Cos(float f_p) { return (float)Math.Cos(f_p); }
		public static float Min(float a_p, float b_p) { return Math.Min(a_p, b_p); }
		public static float Max(float a_p, float b_p) { return Math.Max(a_p, b_p); }
		public static int Max(int a_p, int b_p) { return Math.Max(a_p, b_p); }
		public static float Clamp01(float f_p) { return Math.Max(0f, Math.Min(1f, f_p)); }

		// Halves go to the even number, as in Unity.
		public static float Round(float f_p) { return (float)Math.Round(f_p); }
		public static int RoundToInt(float f_p) { return (int)Math.Round(f_p); }
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		public static void InitState(int seed_p) { _random = new System.Random(seed_p); }

		/// <summary>
		/// max_p is never returned, unless it equals min_p.
		/// </summary>
		public static int Range(int min_p, int max_p) { return max_p <= min_p ? min_p : _random.Next(min_p, max_p); }

		/// <summary>
		/// NextDouble stays below 1, so max_p is never returned unless it equals min_p, while
		/// Unity's float Range can return max.
		/// </summary>
		public static float Range(float min_p, float max_p) { return min_p + (float)_random.NextDouble() * (max_p - min_p); }
	}
}
