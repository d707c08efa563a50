// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// Nothing is drawn.
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
