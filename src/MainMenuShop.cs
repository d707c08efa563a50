using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuShop : MonoBehaviour
{
	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void ExpandShopItemType(ShopItemType type) { throw new NotImplementedException(); }
	public void PrepareFocusOnPowerus() { throw new NotImplementedException(); }
}
