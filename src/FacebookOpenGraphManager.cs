using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookOpenGraphManager
{
	public FacebookOpenGraphManager(GameDirector director) { throw new NotImplementedException(); }
}
