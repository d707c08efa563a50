using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuyCurrencyItem : MonoBehaviour
{
	public UIButtonSimple button;
	public UIContainer container;
	public ShopItem shopItem;

	public void Initialize(ShopItem shopItem) { throw new NotImplementedException(); }
	public void UpdateUI(InAppPurchaseManager manager) { throw new NotImplementedException(); }
}
