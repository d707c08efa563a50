using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabCache : MonoBehaviour
{
	public void Initialize() { throw new NotImplementedException(); }
}
