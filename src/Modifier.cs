using System;

/// <summary>
/// What a board type's bonus raises, named by a text key.
/// </summary>
[Serializable]
public class Modifier
{
	/// <summary>
	/// The top board level, the one whose bonus totals are shown against.
	/// </summary>
	public static class Feature
	{
		public const int Coins = 24;
	}

	public string Name;

	public string LocalizedName()
	{
		return Language.Get(this.Name.ToUpper());
	}

	public override string ToString()
	{
		return this.Name;
	}
}
