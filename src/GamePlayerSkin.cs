using UnityEngine;

/// <summary>
/// A character's model: wearing an outfit puts the outfit's texture, Outfits/Visual, on its
/// material.
/// </summary>
public class GamePlayerSkin : MonoBehaviour
{
	public CharacterType characterType;
	public Transform headTransform;
	public AnimationPlayer animationPlayer;
	public Material material;

	public CharacterDefinition.Outfit Outfit { get; private set; }

	public void ApplyOutfit(CharacterDefinition.Outfit outfit)
	{
		this.Outfit = outfit;
		this.material.mainTexture = Resources.Load<Texture2D>("Outfits/" + outfit.Visual);
	}
}
