// Part of the Unity engine stand-in.
using System.Collections.Generic;

namespace UnityEngine
{
	// No clips are animated: the component keeps track of which clip plays and which are queued.
	public class Animation : Behaviour
	{
		private string playing;
		private readonly List<string> queued = new List<string>();

		public bool Play(string animation)
		{
			this.queued.Clear();
			this.playing = animation;
			return true;
		}

		// Starts at once when nothing plays, otherwise after what is playing.
		public void PlayQueued(string animation)
		{
			if (this.playing == null)
			{
				this.playing = animation;
			}
			else
			{
				this.queued.Add(animation);
			}
		}

		public void Stop()
		{
			this.playing = null;
			this.queued.Clear();
		}

		public void Sample()
		{
		}
	}
}
