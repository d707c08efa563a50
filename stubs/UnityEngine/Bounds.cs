// Part of the Unity engine stand-in.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return this.m_Center; }
			set { this.m_Center = value; }
		}

		/// <summary>
		/// This stub has a getter only; Unity's extents can also be set, but here it changes only
		/// through the constructor or SetMinMax.
		/// </summary>
		public Vector3 extents
		{
			get { return this.m_Extents; }
		}

		public Vector3 min
		{
			get { return this.m_Center - this.m_Extents; }
		}

		public Vector3 max
		{
			get { return this.m_Center + this.m_Extents; }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		// Slab test; the distance is negative when the ray starts inside the box, as in Unity.
		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			Vector3 lo = this.min;
			Vector3 hi = this.max;
			Vector3 origin = ray.origin;
			Vector3 dir = ray.direction;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1E-05f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i])
					{
						return false;
					}
				}
				else
				{
					float t0 = (lo[i] - origin[i]) / dir[i];
					float t1 = (hi[i] - origin[i]) / dir[i];
					if (t0 > t1)
					{
						float tmp = t0;
						t0 = t1;
						t1 = tmp;
					}
					tmin = Math.Max(tmin, t0);
					tmax = Math.Min(tmax, t1);
					if (tmin > tmax)
					{
						return false;
					}
				}
			}
			if (tmax < 0f)
			{
				return false;
			}
			distance = tmin;
			return true;
		}

		public void Encapsulate(Vector3 point)
		{
			this.SetMinMax(Vector3.Min(this.min, point), Vector3.Max(this.max, point));
		}

		public override bool Equals(object other)
		{
			if (!(other is Bounds))
			{
				return false;
			}
			Bounds b = (Bounds)other;
			return this.center.Equals(b.center) && this.extents.Equals(b.extents);
		}

		public override int GetHashCode()
		{
			return this.center.GetHashCode() ^ this.extents.GetHashCode() << 2;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", this.m_Center, this.m_Extents);
		}
	}
}
