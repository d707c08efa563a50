using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Requests to the cloud server: the payload goes as JSON with the device's auth table, signed with
/// the shared secret over the path and the body. The answer's table lands in the response's data;
/// a failed request leaves data null and keeps the error.
/// </summary>
public abstract class CloudInterfaceBase
{
	private string host;
	private string bundleIdentifier;
	private string bundleVersion;
	private string sharedSecret;
	private string deviceID;
	private string apsEnvironment;

	protected CloudInterfaceBase(string host, string bundleIdentifier, string bundleVersion, string sharedSecret, string deviceID, string apsEnvironment)
	{
		this.host = host;
		this.bundleIdentifier = bundleIdentifier;
		this.bundleVersion = bundleVersion;
		this.sharedSecret = sharedSecret;
		this.deviceID = deviceID;
		this.apsEnvironment = apsEnvironment;
	}

	/// <summary>
	/// Registers the device, and with an access token the Facebook user as well.
	/// </summary>
	public IEnumerator UpdateRegistration(Hashtable device, string facebookAccessToken, Response result)
	{
		Hashtable payload = new Hashtable
		{
			{ "device", device }
		};
		
		if (!string.IsNullOrEmpty(facebookAccessToken))
		{
			payload["facebook"] = new Hashtable { { "accessToken", facebookAccessToken } };
		}
		
		return StartRequest("/game/v1/registration/update", payload, AuthMode.Device, result);
	}

	public IEnumerator GetConfiguration(Response result)
	{
		return StartRequest("/game/v1/configuration/get", new Hashtable(), AuthMode.Device, result);
	}

	protected IEnumerator StartRequest(string path, Hashtable payload, AuthMode authMode, Response result)
	{
		payload["auth"] = new Hashtable
		{
			{ "mode", authMode.ToString() },
			{ "deviceId", this.deviceID },
			{ "bundleId", this.bundleIdentifier },
			{ "version", this.bundleVersion },
			{ "apsEnvironment", this.apsEnvironment }
		};
		byte[] body = Encoding.UTF8.GetBytes(payload.toJson());
		
		Hashtable headers = new Hashtable
		{
			{ "Content-Type", "application/json" },
			{ "X-Signature", Sign(this.sharedSecret, path, body) }
		};
		
		return TactileRequest.Run("https://" + this.host + path, body, headers, (WWW request) =>
		{
			if (request == null)
			{
				result.error = "Request timed out";
				return;
			}
			
			Hashtable data = request.text.hashtableFromJson();
			if (request.error != null)
			{
				result.error = data != null && data["error"] != null ? data["error"] : request.error;
			}
			else if (data == null)
			{
				result.error = "Invalid response";
			}
			else
			{
				result.data = data;
			}
		});
	}

	private static string Sign(string secret, string path, byte[] body)
	{
		byte[] pathBytes = Encoding.UTF8.GetBytes(path);
		byte[] message = new byte[pathBytes.Length + body.Length];
		pathBytes.CopyTo(message, 0);
		body.CopyTo(message, pathBytes.Length);
		return Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(secret), message));
	}
}
