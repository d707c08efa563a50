// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// No sound data: a clip is a named asset.
	public class AudioClip : Object
	{
		public AudioClip()
		{
		}
	}
}
