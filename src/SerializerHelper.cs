using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SerializerHelper
{
	public int LoadInt() { throw new NotImplementedException(); }
	public float LoadFloat() { throw new NotImplementedException(); }
}
