// Part of the Unity engine stand-in.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public float x { get { return this.m_XMin; } set { this.m_XMin = value; } }
		public float y { get { return this.m_YMin; } set { this.m_YMin = value; } }
		public float width { get { return this.m_Width; } set { this.m_Width = value; } }
		public float height { get { return this.m_Height; } set { this.m_Height = value; } }

		public override bool Equals(object other)
		{
			if (!(other is Rect))
			{
				return false;
			}
			Rect r = (Rect)other;
			return this.x.Equals(r.x) && this.y.Equals(r.y) && this.width.Equals(r.width) && this.height.Equals(r.height);
		}

		public override int GetHashCode()
		{
			return this.x.GetHashCode() ^ this.width.GetHashCode() << 2 ^ this.y.GetHashCode() >> 2 ^ this.height.GetHashCode() >> 1;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", this.x, this.y, this.width, this.height);
		}
	}
}
