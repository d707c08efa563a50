using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundDatabase : ScriptableObject
{
	[Serializable]
	public class Sound
	{
		public AudioSource Play() { throw new NotImplementedException(); }
	}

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

	public void Initialize(Game game) { throw new NotImplementedException(); }
}
