// NGUI stand-in: a text widget; it keeps its text and settings and draws nothing.
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	// Tactile's addition to NGUI: sets a label's text from a StringBuilder.
	public class DynamicText
	{
		private readonly UILabel label;

		internal DynamicText(UILabel label)
		{
			this.label = label;
		}

		public void SetFromStringBuilder(StringBuilder sb)
		{
			this.label.text = sb.ToString();
		}
	}

	[SerializeField]
	private string mText = "";

	[SerializeField]
	private float mLineWidth;

	[SerializeField]
	private bool mEncoding = true;

	private readonly DynamicText mDynamicText;

	public UILabel()
	{
		this.mDynamicText = new DynamicText(this);
	}

	public string text
	{
		get { return this.mText; }
		set
		{
			if (value == null)
			{
				value = "";
			}
			if (this.mText != value)
			{
				this.mText = value;
				this.MarkAsChanged();
			}
		}
	}

	public UIFont font
	{
		get { return UIFont.Default; }
	}

	public float lineWidth
	{
		get { return this.mLineWidth; }
		set
		{
			if (this.mLineWidth != value)
			{
				this.mLineWidth = value;
				this.MarkAsChanged();
			}
		}
	}

	public bool supportEncoding
	{
		get { return this.mEncoding; }
	}

	public DynamicText dynamicText
	{
		get { return this.mDynamicText; }
	}
}
