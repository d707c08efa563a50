// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return this.collider != null ? this.collider.transform : null; }
		}
	}
}
