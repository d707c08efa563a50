using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuCharactersTab : MonoBehaviour
{
	public MainMenuTabButton outfitsButton;

	public void Initialize(Game game) { throw new NotImplementedException(); }
}
