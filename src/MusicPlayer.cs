/*
 * Plays looping music, wrapping each requested track in a PlayingTrack that owns its own
 * AudioSource. PlayMusic marks a track active and adds it to the list. Update then raises the
 * active track's Blend toward 1 and lowers the others toward 0, destroying each one once it is
 * silent. IsEnabled combines the user's music setting with isOtherAudioPlaying, and assigning it
 * creates or destroys every track's source. Game pause pauses and resumes the sources, while
 * application pause disables them and re-enables them 0.2 s after returning; Initialize must run
 * before PlayMusic, Pause or Resume because it creates the track list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibers;

/// <summary>
/// Controlls the play / pause of music in the current scene depending on which player it is referenced from.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    /// <summary>
    /// One track in the mix: owns an AudioSource on a generated GameObject between Create and
    /// Destroy, and its fade level Blend.
    /// </summary>
    class PlayingTrack
    {
        public float Blend=0f;
        public MusicDatabase.MusicTrack track;
        AudioSource audioSource;
        /// <summary>
        /// Playback position saved when the source is disabled and restored when it is enabled
        /// again.
        /// </summary>
        float timeWhenSetInActive=0f;

        public bool Update(bool active)
        {
            // Blend moves by deltaTime / crossFadeDuration per frame. With a 2 s duration and 0.02
            // s frames that is 0.01 per frame, so a full fade takes 100 frames.
            float blendFactor = Time.deltaTime / track.crossFadeDuration;
            Blend = Mathf.Clamp01(active ? Blend + blendFactor : Blend - blendFactor);
            audioSource.volume = Blend * track.volume;
            // True only when the track is inactive and fully faded out, which tells
            // MusicPlayer.Update to destroy and remove it.
            return Blend <= 0f && !active;
        }

        public void Create()
        {
            // Returns early if a source already exists, so repeated calls from the IsEnabled
            // setter never stack sources.
            if(audioSource!=null)
                return;

            GameObject go = new GameObject();
            AudioClip clip = Resources.Load<AudioClip>(track.musicClipName);
            go.name = "Playing music : " + clip.name;
            audioSource = go.AddComponent<AudioSource>();
            audioSource.clip = clip;
            // Starts at the current Blend, which is 0 for a new track, so the music fades in
            // through Update.
            audioSource.volume = Blend * track.volume;
            audioSource.loop = true;
            audioSource.Play();
        }

        public void Destroy()
        {
            if(audioSource==null)
                return;

            audioSource.Stop();
            Object.Destroy(audioSource.gameObject);
            // Nulling the reference lets Create build a new source later, e.g. when music is
            // enabled again.
            audioSource = null;
        }

        public void Pause()
        {
            if(audioSource==null)
                return;
            audioSource.Pause();
        }

        public void Resume()
        {
            if(audioSource==null)
                return;
            audioSource.Play();
        }

        public void SetActive( bool active)
        {
            if(audioSource==null)
                return;

            if(!active)
            {
                timeWhenSetInActive = audioSource.time;
            }
            audioSource.enabled = active;
            if(active)
            {
                audioSource.time = timeWhenSetInActive;
            }
        }
    }

    private bool enableCrossfade;
    Game game;
    List<PlayingTrack> playingTracks;
    MusicDatabase.MusicTrack activeTrack;
    /// <summary>
    /// The pending delayed reactivation after an application pause is kept here so that a later
    /// pause event can terminate it.
    /// </summary>
    Fiber postponeFiber;
    bool isOtherAudioPlaying;

    public void Initialize(Game game)
    {
        this.game = game;
        playingTracks = new List<PlayingTrack>();
        IsEnabled = game.Director.UserSettings.Settings.MusicEnabled;
        game.Director.UserSettings.Settings.MusicEnabledChanged += HandleGameDirectorUserSettingsSettingsMusicEnabledChanged;
        game.PausedChanged+=PauseChanged;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Unity can send this before Initialize has run; without game nothing is set up yet.
        if(game==null)
            return;

        if(postponeFiber != null)
        {
            postponeFiber.Terminate();
        }

        if(pauseStatus==false)
        {
            IsEnabled = game.Director.UserSettings.Settings.MusicEnabled;
            // Re-reading the setting recreates the sources through IsEnabled, but
            // PostPoneActivation enables them only 0.2 s later.
            postponeFiber = new Fiber(PostPoneActivation(), FiberBucket.Update);
        }
        else
        {
            SetActive(false);
        }
    }

    IEnumerator PostPoneActivation()
    {
        yield return FiberHelper.Wait(0.2f);
        SetActive(true);
        // Applies the game's current pause state again after the sources are reactivated.
        PauseChanged(game);
    }

    void PauseChanged (Game game)
    {
        if(game.Paused)
            Pause();
        else
            Resume();
    }

    void HandleGameDirectorUserSettingsSettingsMusicEnabledChanged (SettingsValues obj)
    {
        IsEnabled = obj.MusicEnabled;
    }

    public void PlayMusic(MusicDatabase.MusicTrack music)
    {
        // activeTrack is set before the duplicate check, so asking again for a track that is still
        // fading out makes Update fade it back in instead of adding a second copy.
        activeTrack = music;
        if (IsTrackAlreadyPlaying(music))
        {
            return;
        }

        // Without crossfade, every current track is destroyed at once and the new track fades in
        // from silence on its own.
        if (!enableCrossfade)
        {
            for (int i = 0; i < playingTracks.Count; i++)
            {
                playingTracks[i].Destroy();
            }
            playingTracks.Clear();
        }

        PlayingTrack playingTack = new PlayingTrack();
        playingTack.Blend = 0.0f;
        playingTack.track = music;
        
        if(IsEnabled)
        {
            playingTack.Create();
        }
        else
        {
            // While music is disabled, the new track is kept without an audio source; setting
            // IsEnabled to true later calls Create on it.
            playingTracks.Clear();
        }
        
        playingTracks.Add(playingTack);
    }

    private bool IsTrackAlreadyPlaying(MusicDatabase.MusicTrack track)
    {
        for (int g = 0; g < this.playingTracks.Count; g++)
        {
            // Tracks are compared by reference, not by clip name.
            if (this.playingTracks[g].track == track)
            {
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        if(playingTracks==null)
            return;

        if(playingTracks.Count==0)
            return;

        // While music is disabled, blends stay frozen and no track is removed.
        if(!IsEnabled)
            return;

        for (int i = 0; i < playingTracks.Count; i++)
        {
            PlayingTrack playingTack = this.playingTracks[i];
            if(playingTack.Update(playingTack.track == activeTrack))
            {
                playingTack.Destroy();
                // Decrementing i after a removal keeps the loop from skipping the element that
                // shifts into slot i.
                playingTracks.RemoveAt(i--);
            }
        }
    }

    public void Pause()
    {
        for (int g = 0; g < this.playingTracks.Count; g++)
        {
            this.playingTracks[g].Pause();
        }
    }

    public void Resume()
    {
        for(int i = 0; i < playingTracks.Count; i++)
        {
            playingTracks[i].Resume();
        }
    }

    /// <summary>
    /// Chooses the menu track from the current character's definition name, or from
    /// overrideCharacter when one is given; any name that matches none of the branches falls
    /// through to MenuMatt.
    /// </summary>
    public void StartMenu(MusicDatabase music, string overrideCharacter=null)
    {
        string characterName = game.Director.UserSettings.Characters.Current.Definition.Name;
        if(overrideCharacter!=null)
        {
            characterName = overrideCharacter;
        }

        if(characterName=="Barry")
        {
            PlayMusic(music.MenuBarry);
        }
        else if(characterName=="Mia")
        {
            PlayMusic(music.MenuMia);
        }
        else if(characterName=="Christy")
        {
            PlayMusic(music.MenuChristy);
        }
        else if(characterName=="Pepe")
        {
            PlayMusic(music.MenuPepe);
        }
        else if(characterName=="Kuro")
        {
            PlayMusic(music.MenuKuro);
        }
        else if(characterName=="Theo")
        {
            PlayMusic(music.MenuTheo);
        }
        else if(characterName=="Lara")
        {
            PlayMusic(music.MenuTheo);
        }
        else if(characterName=="Ernie")
        {
            PlayMusic(music.MenuErnie);
        }
        else if(characterName=="Rocky")
        {
            PlayMusic(music.MenuRocky);
        }
        else if(characterName=="Feng")
        {
            PlayMusic(music.MenuFeng);
        }
        else
        {
            PlayMusic(music.MenuMatt);
        }
    }

    /// <summary>
    /// Uses the same name-to-track mapping as StartMenu, but with the in-game tracks and no
    /// override.
    /// </summary>
    public void StartGame(MusicDatabase music)
    {
        string characterName = game.Director.UserSettings.Characters.Current.Definition.Name;
        if(characterName=="Barry")
        {
            PlayMusic(music.InGameBarry);
        }
        else if(characterName=="Mia")
        {
            PlayMusic(music.InGameMia);
        }
        else if(characterName=="Christy")
        {
            PlayMusic(music.InGameChristy);
        }
        else if(characterName=="Pepe")
        {
            PlayMusic(music.InGamePepe);
        }
        else if(characterName=="Kuro")
        {
            PlayMusic(music.InGameKuro);
        }
        else if(characterName=="Theo")
        {
            PlayMusic(music.InGameTheo);
        }
        else if(characterName=="Lara")
        {
            PlayMusic(music.InGameTheo);
        }
        else if(characterName=="Ernie")
        {
            PlayMusic(music.InGameErnie);
        }
        else if(characterName=="Rocky")
        {
            PlayMusic(music.InGameRocky);
        }
        else if(characterName=="Feng")
        {
            PlayMusic(music.InGameFeng);
        }
        else
        {
            PlayMusic(music.InGameMatt);
        }
    }

    private bool isEnabled;
    public bool IsEnabled
    {
        // Music counts as enabled only when the user setting is on and isOtherAudioPlaying is
        // false.
        get { return isEnabled && !isOtherAudioPlaying; }
        set
        {
            // Every assignment creates sources for all listed tracks when the result is enabled
            // and destroys them otherwise, even if the value did not change.
            isEnabled = value;
            if(isEnabled && isOtherAudioPlaying==false )
            {
                for (int i = 0; i < playingTracks.Count; i++)
                {
                    playingTracks[i].Create();
                }
            }
            else
            {
                for (int i = 0; i < playingTracks.Count; i++)
                {
                    playingTracks[i].Destroy();
                }
            }
        }
    }

    /// <summary>
    /// Forwards to every track; application pause uses it to disable the sources and later enable
    /// them again.
    /// </summary>
    void SetActive (bool active)
    {
        for (int i = 0; i < playingTracks.Count; i++)
        {
            playingTracks[i].SetActive(active);
        }
    }
}
