// Part of the Unity engine stand-in.
using System.Globalization;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.m_Origin = origin;
			this.m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return this.m_Origin; }
			set { this.m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return this.m_Direction; }
			set { this.m_Direction = value.normalized; }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", this.m_Origin, this.m_Direction);
		}
	}
}
