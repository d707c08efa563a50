// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// No sound: the source keeps its settings and whether it plays, and logs its clip when it starts or stops being heard.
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
			bool was = this.isPlaying;
			if (!this.paused)
			{
				this.time = 0f;
			}
			this.playing = true;
			this.paused = false;
			this.Heard(was);
		}

		public void Pause()
		{
			if (this.playing)
			{
				bool was = this.isPlaying;
				this.playing = false;
				this.paused = true;
				this.Heard(was);
			}
		}

		public void Stop()
		{
			bool was = this.isPlaying;
			this.playing = false;
			this.paused = false;
			this.time = 0f;
			this.Heard(was);
		}

		internal void EnabledChanged()
		{
			this.Heard(this.playing && !this.enabled);
		}

		private void Heard(bool was)
		{
			if (was != this.isPlaying && this.clip != null)
			{
				Engine.Record("AudioSource", this.clip.name + (was ? " stops" : " plays"));
			}
		}
	}
}
