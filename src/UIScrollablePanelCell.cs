using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScrollablePanelCell : UIContainer
{
	public bool excludeInAutoBounds;

	public void AppearInPanel() { throw new NotImplementedException(); }
	public void DisappearFromPanel() { throw new NotImplementedException(); }
}
