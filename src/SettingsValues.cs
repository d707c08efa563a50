/*
 * Holds the sound and music switches, saved as the JSON fields sounds and music, and both start
 * on. Setting MusicEnabled to the value it already has returns early, so listeners hear only real
 * changes.
 */
using System;

public class SettingsValues
{
	public event Action<SettingsValues> MusicEnabledChanged;

	private bool musicEnabled = true;

	public SettingsValues()
	{
		this.SoundsEnabled = true;
	}

	[JsonSerializable("sounds")]
	public bool SoundsEnabled { get; set; }

	/// <summary>
	/// Raises MusicEnabledChanged when the value changes.
	/// </summary>
	[JsonSerializable("music")]
	public bool MusicEnabled
	{
		get
		{
			return this.musicEnabled;
		}
		set
		{
			if (this.musicEnabled == value)
			{
				return;
			}
			this.musicEnabled = value;
			if (this.MusicEnabledChanged != null)
			{
				this.MusicEnabledChanged(this);
			}
		}
	}
}
