// NGUI stand-in: a bitmap font; with no glyph art it measures text with one fixed advance per character.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont
{
	// Sizes are in units of the line height, as NGUI reports them before the label's scale is applied.
	private const float CharacterWidth = 0.5f;
	private const float LineHeight = 1f;

	private static readonly Regex colorCodes = new Regex(@"\[([0-9a-fA-F]{6}|-)\]");

	internal static readonly UIFont Default = new UIFont();

	// Width of the longest line and height of all lines; with encoding on, colour codes such as [ff0000] and [-] take no space.
	public Vector2 CalculatePrintedSize(string text, bool encoding)
	{
		if (string.IsNullOrEmpty(text))
		{
			return Vector2.zero;
		}
		if (encoding)
		{
			text = colorCodes.Replace(text, "");
		}
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			if (line.Length > longest)
			{
				longest = line.Length;
			}
		}
		return new Vector2(longest * CharacterWidth, lines.Length * LineHeight);
	}
}
