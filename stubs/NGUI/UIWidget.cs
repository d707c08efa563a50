// NGUI stand-in: a UI element with a colour; it draws nothing and only keeps its state.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField]
	protected Color mColor = Color.white;

	protected bool mChanged = true;

	public Color color
	{
		get { return this.mColor; }
		set
		{
			if (this.mColor != value)
			{
				this.mColor = value;
				this.mChanged = true;
			}
		}
	}

	public float alpha
	{
		get { return this.mColor.a; }
		set
		{
			Color c = this.mColor;
			c.a = value;
			this.color = c;
		}
	}

	public virtual void Awake()
	{
		this.mChanged = true;
	}

	public virtual void MarkAsChanged()
	{
		this.mChanged = true;
	}

	public void ForceUpdate()
	{
		this.mChanged = false;
	}
}
