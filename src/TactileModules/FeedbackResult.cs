namespace TactileModules.Rating.Scripts.Rating
{
	public enum FeedbackResult
	{
		Email,
		Cancel,
	}
}
