/*
 * Every network call goes through GraphRequest, which prefixes the versioned Graph base and
 * reports a missing response as a timeout before the caller's callback runs. Login polls the SDK
 * callback, stores the token, then runs Update to fetch the user. Portraits are kept in memory per
 * Facebook id. Each coroutine does nothing until a runner steps it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The Facebook session: login through the SDK, then the Graph API over the web for the user,
/// portraits and Open Graph actions. The access token and the user are kept in secured player
/// prefs, so the session outlives a restart until the Graph API refuses the token.
/// </summary>
public class FacebookClient
{
	private const string PREFS_ACCESS_TOKEN = "FacebookClientAccessToken";
	private const string PREFS_ME = "FacebookClientMe";

	public enum AppRequestFilter
	{
		AppUsers,
		AppNonUsers,
	}

	public enum AppRequestActionType
	{
		Send,
	}

	private string appId;
	private string appNamespace;
	private string graphUrl;
	private FacebookUser cachedMe;
	private Dictionary<string, Texture2D> portraits = new Dictionary<string, Texture2D>();

	public event Action FacebookLogin;

	public FacebookClient(string appId, string appNamespace, string urlSuffix, string redirectUrl, string openGraphVersion)
	{
		this.appId = appId;
		this.appNamespace = appNamespace;
		this.graphUrl = Constants.FACEBOOK_GRAPH_URL + "/" + openGraphVersion;
		this.AccessToken = TactilePlayerPrefs.GetSecuredString(PREFS_ACCESS_TOKEN, string.Empty);
		
		string me = TactilePlayerPrefs.GetSecuredString(PREFS_ME, string.Empty);
		// Only a non-empty stored user is parsed; otherwise CachedMe stays null until Update
		// succeeds.
		this.cachedMe = me.Length > 0 ? JsonSerializer.HashtableToObject<FacebookUser>(me.hashtableFromJson()) : null;
	}

	public FacebookUser CachedMe { get { return this.cachedMe; } }
	public string AccessToken { get; private set; }
	public bool IsSessionValid { get { return !string.IsNullOrEmpty(this.AccessToken); } }
	public bool LoginInProgress { get; private set; }

	/// <summary>
	/// Raises FacebookLogin once the user is fetched, whether or not the login succeeded.
	/// </summary>
	public IEnumerator Login()
	{
		this.LoginInProgress = true;
		
		bool done = false;
		// The SDK answers through a callback, so the coroutine polls the done flag once per frame
		// until it fires.
		FacebookSdk.Login(this.appId, new string[] { "public_profile", "user_friends" }, (token, error) =>
		{
			// The token is stored whatever the error, and IsSessionValid below decides whether to
			// go on.
			this.SetAccessToken(token);
			done = true;
		});
		while (!done)
		{
			yield return null;
		}
		
		if (this.IsSessionValid)
		{
			yield return this.Update();
		}
		
		this.LoginInProgress = false;
		if (this.FacebookLogin != null)
		{
			this.FacebookLogin();
		}
	}

	/// <summary>
	/// Fetches the user. A token the Graph API refuses ends the session.
	/// </summary>
	public IEnumerator Update()
	{
		// The token is escaped because it goes into the query string.
		yield return this.GraphRequest("/me?access_token=" + Uri.EscapeDataString(this.AccessToken), null, (error, request) =>
		{
			if (error == null)
			{
				this.cachedMe = JsonSerializer.HashtableToObject<FacebookUser>(request.text.hashtableFromJson());
				TactilePlayerPrefs.SetSecuredString(PREFS_ME, request.text);
			}
			else if (request != null && request.error.StartsWith("401"))
			{
				// Only an error text starting with 401 ends the session; other failures, timeouts
				// included, keep the token and the cached user.
				this.SetAccessToken(null);
			}
		});
	}

	public IEnumerator LoadPortrait(string facebookId, Action<object, Texture2D> callback)
	{
		if (string.IsNullOrEmpty(facebookId))
		{
			callback("No Facebook id", null);
			yield break;
		}
		
		Texture2D portrait;
		if (!this.portraits.TryGetValue(facebookId, out portrait))
		{
			object portraitError = null;
			yield return this.GraphRequest("/" + Uri.EscapeDataString(facebookId) + "/picture?width=128&height=128", null, (error, request) =>
			{
				portraitError = error;
				if (error == null)
				{
					portrait = request.texture;
				}
			});
			// A failed fetch is reported and not cached, so the next call for that id tries again.
			if (portraitError != null)
			{
				callback(portraitError, null);
				yield break;
			}
			this.portraits[facebookId] = portrait;
		}
		callback(null, portrait);
	}

	public IEnumerator ShowDialogRequestCr(List<string> to, AppRequestFilter filter, AppRequestActionType actionType, string objectId, string title, string message, string data, Action<object> callback)
	{
		if (!this.IsSessionValid)
		{
			callback("No session");
			yield break;
		}
		
		bool done = false;
		object dialogError = null;
		FacebookSdk.AppRequest(to != null ? to.ToArray() : null,
			filter == AppRequestFilter.AppUsers ? "app_users" : "app_non_users",
			"send",
			objectId, title, message, data, (result, error) =>
			{
				dialogError = error;
				done = true;
			});
		while (!done)
		{
			yield return null;
		}
		callback(dialogError);
	}

	/// <summary>
	/// Posts an Open Graph action of the app's namespace for the user.
	/// </summary>
	public IEnumerator PostOpenGraphActionCr(string action, Hashtable parameters, Action<object> callback)
	{
		// Writes the token into the caller's table, so the passed Hashtable is changed.
		parameters["access_token"] = this.AccessToken;
		// The path joins the namespace and the action with a colon; for action beat it is /me/,
		// then the namespace, a colon and beat.
		yield return this.GraphRequest("/me/" + this.appNamespace + ":" + action, Encoding.UTF8.GetBytes(parameters.toJson()), (error, request) =>
		{
			callback(error);
		});
	}

	private IEnumerator GraphRequest(string path, byte[] postData, Action<object, WWW> callback)
	{
		Hashtable headers = new Hashtable();
		if (postData != null)
		{
			// Only posts get the JSON content type header.
			headers["Content-Type"] = "application/json";
		}
		return TactileRequest.Run(this.graphUrl + path, postData, headers, (WWW request) =>
		{
			// A null request means TactileRequest gave up, reported here as a timeout string;
			// otherwise the WWW error, null on success, is passed on.
			callback(request == null ? "Request timed out" : request.error, request);
		});
	}

	private void SetAccessToken(string token)
	{
		this.AccessToken = token;
		// Null is stored as an empty string, which IsSessionValid reads as no session after a
		// restart.
		TactilePlayerPrefs.SetSecuredString(PREFS_ACCESS_TOKEN, token ?? string.Empty);
	}
}
