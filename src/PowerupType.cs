/// <summary>
/// The kinds of power-up. PowerupSettingsManager upgrades all of them except Balloon.
/// </summary>
public enum PowerupType
{
	Magnet,
	Score2x,
	Shield,
	Rocket,
	Cloud,
	Balloon,
}
