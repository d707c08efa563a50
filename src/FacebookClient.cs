using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookClient
{
	public enum AppRequestFilter
	{
		AppUsers,
		AppNonUsers,
	}

	public enum AppRequestActionType
	{
		Send,
		AskFor,
	}

	public event Action FacebookLogin;

	public FacebookClient(string appId, string appNamespace, string urlSuffix, string redirectUrl, string openGraphVersion) { throw new NotImplementedException(); }

	public FacebookUser CachedMe { get { throw new NotImplementedException(); } }
	public bool IsSessionValid { get { throw new NotImplementedException(); } }
	public bool LoginInProgress { get { throw new NotImplementedException(); } }

	public IEnumerator Update() { throw new NotImplementedException(); }
	public IEnumerator LoadPortrait(string facebookId, Action<object, Texture2D> callback) { throw new NotImplementedException(); }
	public IEnumerator ShowDialogRequestCr(List<string> to, AppRequestFilter filter, AppRequestActionType actionType, string objectId, string title, string message, string data, Action<object> callback) { throw new NotImplementedException(); }
}
