using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsOptionsButton : MonoBehaviour
{
	public void Initialize(bool value, Action<bool> changed) { throw new NotImplementedException(); }
}
