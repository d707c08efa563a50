using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CloudInterfaceBase
{
	protected CloudInterfaceBase(string host, string bundleIdentifier, string bundleVersion, string sharedSecret, string deviceID, string apsEnvironment) { throw new NotImplementedException(); }

	protected IEnumerator StartRequest(string path, Hashtable payload, AuthMode authMode, Response result) { throw new NotImplementedException(); }
}
