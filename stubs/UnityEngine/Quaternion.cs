// Stand-in for Unity's Quaternion (UnityEngine), written for this project's scripts.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		// Degrees in [0, 360), Unity's order: Z, then X, then Y.
		public Vector3 eulerAngles
		{
			get
			{
				double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
				if (n < 1e-20)
				{
					return Vector3.zero;
				}
				double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
				double m02 = 2.0 * (qx * qz + qw * qy);
				double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
				double m12 = 2.0 * (qy * qz - qw * qx);
				double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
				double ex = Math.Atan2(-m12, cosX);
				double ey, ez;
				if (cosX > 1e-9)
				{
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz));
				}
				else
				{
					ey = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz));
					ez = 0.0;
				}
				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
			}
		}

		private static float WrapDegrees(double radians)
		{
			double degrees = radians * (180.0 / Math.PI) % 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			float result = (float)degrees;
			if (result >= 360f || result == 0f)
			{
				result = 0f;
			}
			return result;
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f;
			float hy = y * Mathf.Deg2Rad * 0.5f;
			float hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
			Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < 1e-6f)
			{
				return identity;
			}
			axis /= mag;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			// A zero forward gives identity without a word here, while Unity returns identity and
			// also logs a message.
			if (mag < Vector3.kEpsilon)
			{
				return identity;
			}
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag < Vector3.kEpsilon)
			{
				return FromToRotation(Vector3.forward, zAxis);
			}
			xAxis /= xMag;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromAxes(xAxis, yAxis, zAxis);
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized;
			Vector3 to = toDirection.normalized;
			float dot = Vector3.Dot(from, to);
			if (dot < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, from);
				}
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(from, to);
			Quaternion q = new Quaternion(c.x, c.y, c.z, 1f + dot);
			return Normalized(q);
		}

		private static Quaternion FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
		{
			float m00 = xAxis.x, m10 = xAxis.y, m20 = xAxis.z;
			float m01 = yAxis.x, m11 = yAxis.y, m21 = yAxis.z;
			float m02 = zAxis.x, m12 = zAxis.y, m22 = zAxis.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}

		internal static Quaternion Normalized(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < 1e-12f)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		private static Quaternion LerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			if (Dot(from, to) < 0f)
			{
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			Quaternion q = new Quaternion(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t, from.w + (to.w - from.w) * t);
			return Normalized(q);
		}

		private static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			float dot = Dot(from, to);
			if (dot < 0f)
			{
				dot = -dot;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			if (dot >= 0.95f)
			{
				return LerpUnclamped(from, to, t);
			}
			double angle = Math.Acos(dot);
			float inv = (float)(1.0 / Math.Sin(angle));
			float a = (float)Math.Sin(angle * (1f - t)) * inv;
			float b = (float)Math.Sin(angle * t) * inv;
			return new Quaternion(from.x * a + to.x * b, from.y * a + to.y * b, from.z * a + to.z * b, from.w * a + to.w * b);
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f)
			{
				return to;
			}
			float t = Math.Min(1f, maxDegreesDelta / angle);
			return SlerpUnclamped(from, to, t);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return Dot(lhs, rhs) > 0.999999f;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
			{
				return false;
			}
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
