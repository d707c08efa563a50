using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookUser
{
	public string Id { get; set; }
	public string Name { get; set; }
}
