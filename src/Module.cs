using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Module
{
	[Serializable]
	public class Element
	{
		// The name of the element's pool in the GameElementDatabase; pool is found from it when the database loads.
		public string name;
		public Vector3 position;
		public Vector3 scale = Vector3.one;
		// The values the element reads back in its Load.
		public float[] data;
		public GamePrefabPool pool;
	}

	public string ID;
	public List<Element> elements;
	public Vector3 startAnchor;
	public Vector3 endAnchor;
}
