// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// No particles: the system keeps whether it plays or is paused, and its time.
	public class ParticleSystem : Component
	{
		private bool playing;
		private bool paused;

		public float time { get; set; }

		public bool isPlaying
		{
			get { return this.playing; }
		}

		public bool isPaused
		{
			get { return this.paused; }
		}

		public bool isStopped
		{
			get { return !this.playing && !this.paused; }
		}

		public void Play()
		{
			if (this.isStopped)
			{
				this.time = 0f;
			}
			this.playing = true;
			this.paused = false;
		}

		public void Pause()
		{
			if (this.playing)
			{
				this.playing = false;
				this.paused = true;
			}
		}

		public void Stop()
		{
			this.playing = false;
			this.paused = false;
		}

		// Restarts, runs t seconds ahead and leaves the system paused, as Unity does.
		public void Simulate(float t)
		{
			this.time = t;
			this.playing = false;
			this.paused = true;
		}
	}
}
