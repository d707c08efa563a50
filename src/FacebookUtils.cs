using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookUtils
{
	public static IEnumerator EnsureLoggedInAndUserRegistered(Game game, FacebookClient facebookClient, CloudClient cloudClient) { throw new NotImplementedException(); }
}
