using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The device and the Facebook user as the cloud server knows them, with the user's friends. All
/// three are kept in secured player prefs, so they are there offline and after a restart.
/// </summary>
public abstract class CloudClientBase
{
	private const string PREFS_DEVICE_ID = "CloudClientDeviceId";
	private const string PREFS_CACHED_DATA = "CloudClientCachedData";

	private FacebookClient facebookClient;
	private CloudDevice cachedDevice;
	private CloudUser cachedMe;
	private List<CloudUser> cachedFriends;
	private string registrationId;
	private string messagingProviderId;

	protected CloudClientBase(FacebookClient facebookClient)
	{
		this.facebookClient = facebookClient;
		
		Hashtable cached = TactilePlayerPrefs.GetSecuredString(PREFS_CACHED_DATA, string.Empty).hashtableFromJson();
		if (cached != null)
		{
			this.cachedDevice = cached["device"] != null ? JsonSerializer.HashtableToObject<CloudDevice>((Hashtable)cached["device"]) : null;
			this.cachedMe = cached["me"] != null ? JsonSerializer.HashtableToObject<CloudUser>((Hashtable)cached["me"]) : null;
			this.cachedFriends = cached["friends"] != null ? JsonSerializer.ArrayListToGenericList<CloudUser>((ArrayList)cached["friends"]) : null;
		}
	}

	public event Action<CloudUser> UserChanged;

	public CloudInterface CloudInterface { get; protected set; }

	/// <summary>
	/// Made once per install, so the server knows this device from one start to the next.
	/// </summary>
	protected static string DeviceId
	{
		get
		{
			string id = TactilePlayerPrefs.GetSecuredString(PREFS_DEVICE_ID, string.Empty);
			if (id.Length == 0)
			{
				id = Guid.NewGuid().ToString("N");
				TactilePlayerPrefs.SetSecuredString(PREFS_DEVICE_ID, id);
			}
			return id;
		}
	}

	public CloudDevice CachedDevice { get { return this.cachedDevice; } }
	public CloudUser CachedMe { get { return this.cachedMe; } }
	public List<CloudUser> CachedFriends { get { return this.cachedFriends; } }
	public bool HasValidDevice { get { return this.cachedDevice != null && !string.IsNullOrEmpty(this.cachedDevice.CloudId); } }
	public bool HasValidUser { get { return this.cachedMe != null && !string.IsNullOrEmpty(this.cachedMe.CloudId); } }

	/// <summary>
	/// The cached user or one of the cached friends; null for anyone else.
	/// </summary>
	public CloudUser GetUserForCloudId(string cloudId)
	{
		if (this.HasValidUser && this.cachedMe.CloudId == cloudId)
		{
			return this.cachedMe;
		}
		return this.cachedFriends != null ? this.cachedFriends.Find(friend => friend.CloudId == cloudId) : null;
	}

	public void ClearCachedAndPersistedUserData()
	{
		this.cachedMe = null;
		this.cachedFriends = null;
		this.Persist();
		this.OnUserChanged();
	}

	/// <summary>
	/// Registers the device, and the Facebook user while a session is valid, then fetches the user's
	/// friends. UserChanged is raised when the registered user differs from the cached one.
	/// </summary>
	public IEnumerator UpdateRegistrationCr()
	{
		Hashtable device = new Hashtable
		{
			{ "pushEnabled", this.cachedDevice == null || this.cachedDevice.PushEnabled },
			{ "registrationId", this.registrationId },
			{ "messagingProviderId", this.messagingProviderId }
		};
		
		Response registration = new Response();
		yield return this.CloudInterface.UpdateRegistration(device, this.facebookClient.IsSessionValid ? this.facebookClient.AccessToken : null, registration);
		if (registration.error != null)
		{
			yield break;
		}
		
		this.cachedDevice = JsonSerializer.HashtableToObject<CloudDevice>((Hashtable)registration.data["device"]);
		this.Persist();
		
		Hashtable user = registration.data["user"] as Hashtable;
		if (user == null)
		{
			yield break;
		}
		
		CloudUser me = JsonSerializer.HashtableToObject<CloudUser>(user);
		bool changed = !this.HasValidUser || this.cachedMe.CloudId != me.CloudId;
		this.cachedMe = me;
		
		CloudInterface.FriendsAndUserSettingsResponse friends = new CloudInterface.FriendsAndUserSettingsResponse();
		yield return this.CloudInterface.GetFriendsAndUserSettings(me.CloudId, friends);
		if (friends.error == null)
		{
			this.cachedFriends = friends.Friends;
		}
		this.Persist();
		
		if (changed)
		{
			this.OnUserChanged();
		}
	}

	public void RemoteRegistrationUpdated(string registrationId, string messagingProviderId)
	{
		this.registrationId = registrationId;
		this.messagingProviderId = messagingProviderId;
		FiberCtrl.Pool.Run(this.UpdateRegistrationCr(), false);
	}

	private void OnUserChanged()
	{
		if (this.UserChanged != null)
		{
			this.UserChanged(this.cachedMe);
		}
	}

	private void Persist()
	{
		Hashtable cached = new Hashtable();
		cached["device"] = this.cachedDevice != null ? JsonSerializer.ObjectToHashtable(this.cachedDevice) : null;
		cached["me"] = this.cachedMe != null ? JsonSerializer.ObjectToHashtable(this.cachedMe) : null;
		cached["friends"] = JsonSerializer.GenericListToArrayList(this.cachedFriends);
		TactilePlayerPrefs.SetSecuredString(PREFS_CACHED_DATA, cached.toJson());
	}
}
