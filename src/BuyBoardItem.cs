using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuyBoardItem : MonoBehaviour
{
	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public void UpdateItem() { throw new NotImplementedException(); }
}
