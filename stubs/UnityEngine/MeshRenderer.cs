// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
