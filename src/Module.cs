using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Module
{
	[Serializable]
	public class Element
	{
		public GamePrefabPool pool;
	}

	public string ID;
	public List<Element> elements;
	public Vector3 startAnchor;
	public Vector3 endAnchor;
}
