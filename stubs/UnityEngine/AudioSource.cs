// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// No sound: the source keeps its settings and whether it plays.
	public class AudioSource : Behaviour
	{
		private bool playing;
		private bool paused;
		private float volumeValue = 1f;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float time { get; set; }

		public float volume
		{
			get { return this.volumeValue; }
			set { this.volumeValue = Mathf.Clamp01(value); }
		}

		// A disabled source is silent.
		public bool isPlaying
		{
			get { return this.playing && this.enabled; }
		}

		public void Play()
		{
			if (!this.paused)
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
			this.time = 0f;
		}
	}
}
