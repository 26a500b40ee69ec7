// A stand-in for the Unity engine: the vector, colour and rectangle values the game uses.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public Vector2 normalized
		{
			get
			{
				float length = (float)Math.Sqrt(x * x + y * y);
				// Only a length of exactly zero gives zero here, while Unity also gives zero for
				// any length below 1e-5.
				return length > 0 ? new Vector2(x / length, y / length) : zero;
			}
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return a + (b - a) * t;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	/// <summary>
	/// Keeps the Euler angles it was made from.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			// The angles are kept as given here. Unity stores a rotation, so its eulerAngles reads
			// back in 0..360, -90 as 270.
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color black
		{
			get { return new Color(0, 0, 0, 1); }
		}

		public static Color yellow
		{
			get { return new Color(1, 0.92f, 0.016f, 1); }
		}

		public static Color green
		{
			get { return new Color(0, 1, 0, 1); }
		}

		public override string ToString()
		{
			return "RGBA(" + r.ToString("0.000") + ", " + g.ToString("0.000") + ", " + b.ToString("0.000") + ", " + a.ToString("0.000") + ")";
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		static byte ToByte(float value)
		{
			return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255);
		}

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Color32 Lerp(Color32 a, Color32 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Color32(Mix(a.r, b.r, t), Mix(a.g, b.g, t), Mix(a.b, b.b, t), Mix(a.a, b.a, t));
		}

		static byte Mix(byte a, byte b, float t)
		{
			return (byte)(a + (b - a) * t);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}
}
