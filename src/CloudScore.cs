using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudScore
{
	[JsonSerializable("userId")]
	public string UserId { get; set; }

	[JsonSerializable("score")]
	public int Score { get; set; }
}
