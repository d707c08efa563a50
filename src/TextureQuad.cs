using UnityEngine;

/// <summary>
/// A quad that shows a texture, such as a profile picture.
/// </summary>
public class TextureQuad : MonoBehaviour
{
	public Material material;

	public Texture2D Texture { get; private set; }

	public void SetTexture(Texture2D texture)
	{
		this.Texture = texture;
		this.material.mainTexture = texture;
	}
}
