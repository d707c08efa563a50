// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// No shader code: a shader is a named asset.
	public class Shader : Object
	{
		public Shader()
		{
		}

		public static void WarmupAllShaders()
		{
		}
	}
}
