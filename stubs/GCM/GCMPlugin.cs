// GCM stand-in: the Java side of the push plugin. A registration id is issued a second after registering, as the push service answers; other calls find nothing to do.
using System;
using UnityEngine;

public class GCMPlugin
{
	private static readonly string registrationId = Guid.NewGuid().ToString("N");
	private float registeredAt = float.MaxValue;

	public void registerForPush()
	{
		this.registeredAt = Mathf.Min(this.registeredAt, Time.time);
	}

	public string getRegistrationId()
	{
		return Time.time >= this.registeredAt + 1f ? registrationId : "";
	}
}
