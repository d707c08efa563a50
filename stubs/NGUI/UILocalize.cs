// NGUI stand-in: the component naming the localization key of a label; the label takes the key's text when enabled.
using System;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	// Looks a key up in the current language; set by the game's localization provider.
	public static Func<string, string> Localize;

	public string key;

	private void OnEnable()
	{
		UILabel label = this.GetComponent<UILabel>();
		if (label != null && Localize != null && !string.IsNullOrEmpty(this.key))
		{
			label.text = Localize(this.key);
		}
	}
}
