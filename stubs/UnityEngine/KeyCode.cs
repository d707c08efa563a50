// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		L = 108,
		T = 116
	}
}
