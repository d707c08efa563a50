// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		public Mesh mesh
		{
			get { return this.sharedMesh; }
			set { this.sharedMesh = value; }
		}
	}
}
