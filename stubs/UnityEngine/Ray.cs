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
		}

		/// <summary>
		/// Read-only here; Unity's setter also normalizes new directions.
		/// </summary>
		public Vector3 direction
		{
			get { return this.m_Direction; }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", this.m_Origin, this.m_Direction);
		}
	}
}
