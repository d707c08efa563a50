// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers and the project's own named layers.
		private static readonly string[] layerNames = BuildLayerNames();

		private static string[] BuildLayerNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[8] = "GUIClipping";
			return names;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < layerNames.Length; i++)
			{
				if (layerNames[i] != null && layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
