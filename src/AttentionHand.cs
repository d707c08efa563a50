using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttentionHand : MonoBehaviour
{
	public void Begin(Vector3 source, Vector3 target, bool loopMovement) { throw new NotImplementedException(); }
}
