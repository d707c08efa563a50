using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePrefabPool : MonoBehaviour
{
	public string Name { get { throw new NotImplementedException(); } }
	public T Get<T>() where T : Component { throw new NotImplementedException(); }
	public void Release(GameObject instance) { throw new NotImplementedException(); }
}
