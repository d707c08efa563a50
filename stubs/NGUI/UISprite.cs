// NGUI stand-in: a widget showing a named sprite of an atlas; without an atlas it keeps only the name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField]
	private string mSpriteName = "";

	public string spriteName
	{
		get { return this.mSpriteName; }
		set
		{
			if (this.mSpriteName != value)
			{
				this.mSpriteName = value;
				this.MarkAsChanged();
			}
		}
	}

	// The sprite's pixel size would set the widget's size; with no atlas art there is no size to take.
	public void MakePixelPerfect()
	{
		this.MarkAsChanged();
	}
}
