using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookInviteRequestData
{
	public FacebookInviteRequestData(string cloudId, string facebookId) { throw new NotImplementedException(); }
}
