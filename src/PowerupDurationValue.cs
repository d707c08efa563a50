/*
 * JSON-mapped duration values for one powerup type, as a list of floats plus an extra ability
 * value.
 */
using System.Collections.Generic;

public class PowerupDurationValue {
	
	public PowerupDurationValue() {}
	
	[JsonSerializable("powerupType")]
	public PowerupType PowerupType 
	{
		get; set;
	}	
	
	[JsonSerializable("values", JsonOption.Container, typeof(float))]
	public List<float> Values 
	{
		get; set;
	}	
	
	[JsonSerializable("abilityAdditionalValue")]
	public float AbilityAdditionalValue 
	{
		get; set;
	}
}
