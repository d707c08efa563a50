using UnityEngine;

/// <summary>
/// A cell of a scrollable panel; the panel tells it when it scrolls into and out of view.
/// </summary>
public class UIScrollablePanelCell : UIContainer
{
	public bool excludeInAutoBounds;

	public void AppearInPanel()
	{
		this.gameObject.SendMessage("OnAppearInPanel", SendMessageOptions.DontRequireReceiver);
	}

	public void DisappearFromPanel()
	{
		this.gameObject.SendMessage("OnDisappearFromPanel", SendMessageOptions.DontRequireReceiver);
	}
}
