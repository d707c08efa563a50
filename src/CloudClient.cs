using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudClient : CloudClientBase
{
	public event Action<CloudUser> UserChanged;

	public CloudClient(FacebookClient facebookClient) { throw new NotImplementedException(); }

	public CloudDevice CachedDevice { get { throw new NotImplementedException(); } }
	public CloudUser CachedMe { get { throw new NotImplementedException(); } }
	public List<CloudUser> CachedFriends { get { throw new NotImplementedException(); } }
	public bool HasValidDevice { get { throw new NotImplementedException(); } }
	public bool HasValidUser { get { throw new NotImplementedException(); } }

	public CloudUser GetUserForCloudId(string cloudId) { throw new NotImplementedException(); }
	public void ClearCachedAndPersistedUserData() { throw new NotImplementedException(); }
	public IEnumerator UpdateRegistrationCr() { throw new NotImplementedException(); }
	public void RemoteRegistrationUpdated(string registrationId, string messagingProviderId) { throw new NotImplementedException(); }
	public IEnumerator SubmitScore(int score, int videoId, Action<object, CloudScore, int, int, DateTime> callback) { throw new NotImplementedException(); }
	public IEnumerator GetScores(Action<object, List<CloudScore>, int, int, DateTime> callback) { throw new NotImplementedException(); }
	public IEnumerator GetLastScores(Action<object, List<CloudScore>, int, int, DateTime> callback) { throw new NotImplementedException(); }
}
