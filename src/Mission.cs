using UnityEngine;

/// <summary>
/// Progress toward one mission definition, saved by the definition's ID.
/// </summary>
public class Mission
{
	private MissionDefinition definition;

	public MissionDefinition Definition
	{
		get
		{
			return this.definition;
		}
		set
		{
			this.definition = value;
			this.ID = value.ID;
		}
	}

	[JsonSerializable("id")]
	public string ID { get; set; }

	[JsonSerializable("progress")]
	public int Progress { get; set; }

	public bool IsComplete
	{
		get { return this.Progress >= this.definition.Amount; }
	}

	/// <summary>
	/// From 0 to 1.
	/// </summary>
	public float Percentage
	{
		get { return Mathf.Clamp01((float)this.Progress / this.definition.Amount); }
	}
}
