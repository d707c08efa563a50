using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuCharacter : MonoBehaviour
{
	public void StartSkating() { throw new NotImplementedException(); }
	public void PlayingStarted() { throw new NotImplementedException(); }
}
