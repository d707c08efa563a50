using System;
using UnityEngine;

/// <summary>
/// An on/off switch of the settings; each press flips it and reports the new value.
/// </summary>
public class SettingsOptionsButton : MonoBehaviour
{
	public GameObject on;

	public GameObject off;

	private bool value;

	private Action<bool> changed;

	public void Initialize(bool value, Action<bool> changed)
	{
		this.changed = changed;
		this.Show(value);
	}

	private void Show(bool value)
	{
		this.value = value;
		this.on.SetActive(value);
		this.off.SetActive(!value);
	}

	/// <summary>
	/// The host names the switch, as the settings name their fields: sound, music, tutorial.
	/// </summary>
	private void ToggleClicked(UIEvent e)
	{
		if (e.payload is string && (string)e.payload != this.name)
		{
			return;
		}
		this.Show(!this.value);
		this.changed(this.value);
	}
}
