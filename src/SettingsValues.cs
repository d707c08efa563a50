using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsValues
{
	public event Action<SettingsValues> MusicEnabledChanged;

	[JsonSerializable("sounds")]
	public bool SoundsEnabled { get; set; }

	[JsonSerializable("music")]
	public bool MusicEnabled { get; set; }
}
