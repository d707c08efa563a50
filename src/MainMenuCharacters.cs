using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuCharacters : MonoBehaviour
{
	public event Action<CharacterDefinition> CharacterUpdated;

	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void Refresh() { throw new NotImplementedException(); }
}
