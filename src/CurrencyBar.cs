using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurrencyBar : MonoBehaviour
{
	public void Initialize(Game game, CurrencyManager currency, ViewDirector overlayViews, bool showBuyButtons) { throw new NotImplementedException(); }
	public void ForceUpdate() { throw new NotImplementedException(); }
}
