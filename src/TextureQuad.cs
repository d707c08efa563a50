using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextureQuad : MonoBehaviour
{
	public Texture2D Texture { get { throw new NotImplementedException(); } }

	public void SetTexture(Texture2D texture) { throw new NotImplementedException(); }
}
