using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldBoost : BoostBehaviour
{
	public void Activate() { throw new NotImplementedException(); }
	public void Deactivate() { throw new NotImplementedException(); }
	public void ShowVisuals(bool show) { throw new NotImplementedException(); }
}
