using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostBehaviour : MonoBehaviour
{
	public virtual int OnGameOverPriority() { throw new NotImplementedException(); }
	public virtual void OnGameOver(ref bool shouldCancel) { throw new NotImplementedException(); }
}
