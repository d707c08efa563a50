// NGUI stand-in: a UI element with a colour; it draws nothing and only keeps its state.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField]
	protected Color mColor = Color.white;

	public float alpha
	{
		get { return this.mColor.a; }
		set
		{
			Color c = this.mColor;
			c.a = value;
			this.mColor = c;
		}
	}

	public virtual void Awake()
	{
	}

	public virtual void MarkAsChanged()
	{
	}

	public void ForceUpdate()
	{
	}
}
