using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuTabs : MonoBehaviour
{
	[Serializable]
	public class Tab
	{
		public string name;
		public bool hidden;
		public MainMenuTabButton button;
	}

	public event Action<MainMenuTabs> TabChanged;

	public List<Tab> tabs;

	public bool DisableFade { get; set; }
	public int SelectedTab { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public string SelectedTabName { get { throw new NotImplementedException(); } }

	public void InitializePages(Game game) { throw new NotImplementedException(); }
	public T GetTab<T>() where T : Component { throw new NotImplementedException(); }
	public void SetTabHidden(int index, bool hidden) { throw new NotImplementedException(); }
	public void ShowTab(string name) { throw new NotImplementedException(); }
}
