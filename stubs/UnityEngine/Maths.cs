// Stand-in for Unity's vectors, quaternions and Mathf: only the members the scripts call. Quaternion
// arithmetic is handed on to System.Numerics. Leaves out Vector4, matrices and most helpers.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m == 0 ? zero : this * (1 / m); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Math.Clamp(t, 0f, 1f); return a + (b - a) * t; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m == 0 ? new Vector2(0, 0) : new Vector2(x / m, y / m); } }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
	}

	public struct Quaternion
	{
		N.Quaternion q;

		Quaternion(N.Quaternion q) { this.q = q; }

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		public static Vector3 operator *(Quaternion rotation, Vector3 v)
		{
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), rotation.q);
			return new Vector3(r.X, r.Y, r.Z);
		}

		internal static Quaternion Inverse(Quaternion rotation) { return new Quaternion(N.Quaternion.Inverse(rotation.q)); }

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0f, 1f))); }

		// Applied z first, then x, then y, as Unity's Euler angles are.
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad)); }

		/// <summary>Turns +z toward forward, keeping +y up.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 z = forward.normalized;
			Vector3 x = Vector3.Cross(Vector3.up, z).normalized;
			Vector3 y = Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1)));
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Rows of System.Numerics' matrix are the images of the axes; for R = Ry Rx Rz the
				// image of z is (sin y cos x, -sin x, cos y cos x) and of x has y part cos x sin z.
				N.Matrix4x4 m = N.Matrix4x4.CreateFromQuaternion(q);
				float ax = MathF.Asin(Math.Clamp(-m.M32, -1f, 1f));
				float ay = MathF.Atan2(m.M31, m.M33);
				float az = MathF.Atan2(m.M12, m.M22);
				return new Vector3(Mathf.Repeat(ax * Mathf.Rad2Deg, 360), Mathf.Repeat(ay * Mathf.Rad2Deg, 360), Mathf.Repeat(az * Mathf.Rad2Deg, 360));
			}
		}
	}

	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return MathF.Floor(f); }
		public static float Round(float f) { return MathF.Round(f); }

		/// <summary>t wrapped into 0..length.</summary>
		public static float Repeat(float t, float length) { return Math.Clamp(t - MathF.Floor(t / length) * length, 0f, length); }

		/// <summary>
		/// A critically damped spring toward target, stepped exactly over deltaTime: x'' = -w²x - 2wx'
		/// with w = 2 / smoothTime gives x(t) = (x0 + (v0 + w x0) t) e^(-wt). The distance x0 it pulls
		/// over is capped at maxSpeed * smoothTime, and it never passes the target.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			float w = 2f / Math.Max(smoothTime, 0.0001f);
			float reach = maxSpeed * smoothTime;
			float x0 = Math.Clamp(current - target, -reach, reach);
			float k = (currentVelocity + w * x0) * deltaTime;
			float decay = MathF.Exp(-w * deltaTime);
			float result = current - x0 + (x0 + k) * decay;
			currentVelocity = (currentVelocity - w * k) * decay;
			if ((current < target) == (result > target))
			{
				result = target;
				currentVelocity = 0;
			}
			return result;
		}

		/// <summary>SmoothDamp in degrees, the short way round.</summary>
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			if (Math.Abs(target - current) > 180f)
				target = current + Repeat(target - current + 180f, 360f) - 180f;
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, deltaTime);
		}
	}
}
