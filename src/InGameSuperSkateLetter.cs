using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGameSuperSkateLetter : MonoBehaviour
{
	public UIContainer container;

	public bool IsActive { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public bool ParticleEnabled { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

	public void SetLetter(string letter) { throw new NotImplementedException(); }
}
