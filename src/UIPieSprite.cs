using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPieSprite : UISprite
{
	public float DeltaAngle { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
}
