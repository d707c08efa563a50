// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}
}
