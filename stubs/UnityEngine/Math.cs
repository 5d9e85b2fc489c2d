// Stands in for the Unity engine, which can't run here: its vector, rotation and rectangle arithmetic.
using System;
using Numerics = System.Numerics;

namespace UnityEngine {
	
	public struct Vector2 {
		public float x, y;
		
		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3 {
		public float x, y, z;
		
		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		
		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		
		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		
		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}
	
	public struct Quaternion {
		Numerics.Quaternion q;
		
		// Turns about z, then x, then y, as the engine does
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { q = Numerics.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };
		}
		
		// Each angle in degrees, from 0 up to 360
		public Vector3 eulerAngles { get {
			float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
			float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
			float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
			return new Vector3(degrees(x), degrees(y), degrees(z));
		} }
		
		static float degrees (float radians) {
			return (radians * 180 / MathF.PI + 360) % 360;
		}
		
		public static Vector3 operator * (Quaternion rotation, Vector3 v) {
			Numerics.Vector3 turned = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), rotation.q);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}
	}
	
	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}
		
		// Lerp the shorter way round the circle
		public static float LerpAngle (float a, float b, float t) {
			float delta = ((b - a) % 360 + 360) % 360;
			if (delta > 180)
				delta -= 360;
			return a + delta * Math.Clamp(t, 0, 1);
		}
		
		// Halves go to the even number, as in the engine
		public static float Round (float f) {
			return (float)Math.Round(f);
		}
	}
	
	public struct Rect {
		public float x, y, width, height;
		
		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
		
		public bool Contains (Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}
}
