// Part of the Unity engine stand-in.
using System.Collections.Generic;

namespace UnityEngine
{
	// No shader code: a shader is a named asset.
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public Shader()
		{
		}

		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				shaders[name] = shader;
			}
			return shader;
		}

		public static void WarmupAllShaders()
		{
		}
	}
}
