namespace TactileModules.Rating.Scripts.Rating
{
	/// <summary>
	/// The feedback message box's exit codes: its first button mails, the second declines.
	/// </summary>
	public enum FeedbackResult
	{
		Email,
		Cancel,
	}
}
