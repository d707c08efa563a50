namespace TactileModules.Rating.Scripts.Rating
{
	public enum AskForReviewViewResult
	{
		Rate,
		Later,
		Never,
	}
}
