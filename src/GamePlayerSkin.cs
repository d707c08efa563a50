using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayerSkin : MonoBehaviour
{
	public CharacterType characterType;
	public Transform headTransform;
	public AnimationPlayer animationPlayer;

	public CharacterDefinition.Outfit Outfit { get; private set; }

	public void ApplyOutfit(CharacterDefinition.Outfit outfit)
	{
		this.Outfit = outfit;
	}
}
