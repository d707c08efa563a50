using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tab buttons, each showing its page: the selected tab's page is active and told
/// TabShown, the page it replaces is told TabHidden and hidden. Pages fade in unless DisableFade.
/// </summary>
public class MainMenuTabs : MonoBehaviour
{
	[Serializable]
	public class Tab
	{
		public string name;
		public bool hidden;
		public MainMenuTabButton button;
		public GameObject page;
	}

	private const float FadeDuration = 0.2f;

	public event Action<MainMenuTabs> TabChanged;

	public List<Tab> tabs;

	private int selectedTab = -1;

	private UIWidget[] fading;

	private float fadeTime;

	public bool DisableFade { get; set; }

	public int SelectedTab
	{
		get { return this.selectedTab; }
		set
		{
			if (this.selectedTab == value)
			{
				return;
			}
			GameObject previous = this.selectedTab >= 0 ? this.tabs[this.selectedTab].page : null;
			this.selectedTab = value;
			if (previous != null)
			{
				previous.SendMessage("TabHidden", SendMessageOptions.DontRequireReceiver);
			}
			this.ShowPages();
			this.tabs[value].page.SendMessage("TabShown", SendMessageOptions.DontRequireReceiver);
			if (this.fading != null)
			{
				this.SetAlpha(1f);
			}
			this.fading = this.DisableFade ? null : this.tabs[value].page.GetComponentsInChildren<UIWidget>();
			this.fadeTime = 0f;
			if (this.TabChanged != null)
			{
				this.TabChanged(this);
			}
		}
	}

	public string SelectedTabName
	{
		get { return this.tabs[this.selectedTab].name; }
	}

	/// <summary>
	/// Shows the buttons of the tabs that are not hidden, wires them to select their tab, sets up
	/// the pages the view does not set up itself (pets, daily event), and shows the selected page
	/// only.
	/// </summary>
	public void InitializePages(Game game)
	{
		for (int i = 0; i < this.tabs.Count; i++)
		{
			UIButtonSimple button = this.tabs[i].button.GetComponent<UIButtonSimple>();
			button.receiver = this.gameObject;
			button.methodName = "TabClicked";
			this.tabs[i].button.gameObject.SetActive(!this.tabs[i].hidden);
		}
		MainMenuPets pets = this.GetTab<MainMenuPets>();
		if (pets != null)
		{
			pets.Initialize(game.GameMenu);
		}
		MainMenuDailyEvent dailyEvent = this.GetTab<MainMenuDailyEvent>();
		if (dailyEvent != null)
		{
			dailyEvent.Initialize(game.GameMenu);
		}
		this.ShowPages();
	}

	private void ShowPages()
	{
		for (int i = 0; i < this.tabs.Count; i++)
		{
			this.tabs[i].page.SetActive(i == this.selectedTab);
		}
	}

	private void Update()
	{
		if (this.fading == null)
		{
			return;
		}
		this.fadeTime += Time.deltaTime;
		this.SetAlpha(Mathf.Clamp01(this.fadeTime / FadeDuration));
		if (this.fadeTime >= FadeDuration)
		{
			this.fading = null;
		}
	}

	private void SetAlpha(float alpha)
	{
		foreach (UIWidget widget in this.fading)
		{
			widget.alpha = alpha;
		}
	}

	public T GetTab<T>() where T : Component
	{
		foreach (Tab tab in this.tabs)
		{
			T page = tab.page.GetComponent<T>();
			if (page != null)
			{
				return page;
			}
		}
		return null;
	}

	public void SetTabHidden(int index, bool hidden)
	{
		this.tabs[index].hidden = hidden;
		this.tabs[index].button.gameObject.SetActive(!hidden);
	}

	/// <summary>
	/// A name that is not one of these tabs is ignored, so a click meant for another row of tabs
	/// in the same view changes nothing here.
	/// </summary>
	public void ShowTab(string name)
	{
		int index = this.tabs.FindIndex(tab => tab.name == name);
		if (index >= 0)
		{
			this.SelectedTab = index;
		}
	}

	/// <summary>
	/// A tab's button selects its tab; the host names the tab instead.
	/// </summary>
	private void TabClicked(UIEvent e)
	{
		if (e.payload is string)
		{
			this.ShowTab((string)e.payload);
		}
		else
		{
			int index = this.tabs.FindIndex(tab => tab.button.gameObject == e.sender);
			if (index >= 0)
			{
				this.SelectedTab = index;
			}
		}
	}
}
