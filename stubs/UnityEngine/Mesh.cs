// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Mesh()
		{
		}

		public Vector3[] vertices { get; set; } = new Vector3[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public int[] triangles { get; set; } = new int[0];
	}
}
