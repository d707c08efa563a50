/*
 * Rating outcomes: Later is the default, and the star rating chooses Review or Feedback.
 */
namespace TactileModules.Rating.Scripts.Rating
{
	public enum AskForReviewViewResult
	{
		Later,
		Review,
		Feedback,
	}
}
