using System;
using UnityEngine;

/// <summary>
/// The game's sound effects, read from Resources/SoundDatabase. The clips are art and left unset.
/// </summary>
public class SoundDatabase : ScriptableObject
{
	[Serializable]
	public class Sound
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		/// <summary>
		/// Null when sounds are off. A loop gets a source of its own, which the caller destroys.
		/// </summary>
		public AudioSource Play()
		{
			if (!SoundDatabase.game.Director.UserSettings.Settings.SoundsEnabled)
			{
				return null;
			}
			AudioSource source = this.loop ? new GameObject("SoundLoop").AddComponent<AudioSource>() : AudioPool.Get();
			source.clip = this.clip;
			source.volume = this.volume;
			source.loop = this.loop;
			source.Play();
			return source;
		}
	}

	private static Game game;

	public Sound cameraActivate;
	public Sound cameraDestroyed;
	public Sound characterSuperSkateActivated;
	public Sound claimClicked;
	public Sound continueClicked;
	public Sound glassBreak;
	public Sound hitCone;
	public Sound levelUp;
	public Sound medalHit;
	public Sound missileWarning;
	public Sound openGearBox;
	public Sound openGearLoop;
	public Sound powerupRocketLoop;
	public Sound purchaseButtonClick;
	public Sound superSkateLetterPickup;
	public Sound swatDown;
	public Sound tutorialStepTick;

	public void Initialize(Game game)
	{
		SoundDatabase.game = game;
	}
}
