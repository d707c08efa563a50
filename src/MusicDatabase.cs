/*
 * Lists the music tracks: a menu and an in-game track for each of ten names, plus a SuperSkate
 * track. Each track names its clip and gives a volume and a cross-fade duration, both 1 unless
 * set.
 */
using System;
using UnityEngine;

public class MusicDatabase : ScriptableObject
{
	[Serializable]
	public class MusicTrack
	{
		public string musicClipName;
		public float volume = 1f;
		public float crossFadeDuration = 1f;
	}

	public MusicTrack MenuBarry;
	public MusicTrack MenuChristy;
	public MusicTrack MenuErnie;
	public MusicTrack MenuFeng;
	public MusicTrack MenuKuro;
	public MusicTrack MenuMatt;
	public MusicTrack MenuMia;
	public MusicTrack MenuPepe;
	public MusicTrack MenuRocky;
	public MusicTrack MenuTheo;
	public MusicTrack InGameBarry;
	public MusicTrack InGameChristy;
	public MusicTrack InGameErnie;
	public MusicTrack InGameFeng;
	public MusicTrack InGameKuro;
	public MusicTrack InGameMatt;
	public MusicTrack InGameMia;
	public MusicTrack InGamePepe;
	public MusicTrack InGameRocky;
	public MusicTrack InGameTheo;
	public MusicTrack SuperSkate;
}
