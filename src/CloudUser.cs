using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudUser
{
	[JsonSerializable("cloudId")]
	public string CloudId { get; set; }

	[JsonSerializable("facebookId")]
	public string FacebookId { get; set; }

	[JsonSerializable("displayName")]
	public string DisplayName { get; set; }
}
