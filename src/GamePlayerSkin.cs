using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayerSkin : MonoBehaviour
{
	public CharacterType characterType;
	public Transform headTransform;
	public AnimationPlayer animationPlayer;

	public void ApplyOutfit(CharacterDefinition.Outfit outfit) { throw new NotImplementedException(); }
}
