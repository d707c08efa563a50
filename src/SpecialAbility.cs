/// <summary>
/// Special abilities a game can check, as ShieldBoost checks RegenerateShield to bring its shield
/// back.
/// </summary>
public enum SpecialAbility
{
	None,
	FreeHeadStart,
	FreeShield,
	FrequentFlyer,
	FriendX10,
	GrindBonusExtra,
	HoverJump,
	RegenerateShield,
	StreakBonusDoubler,
	SuperSkateMagnet,
	TripleJump,
}
