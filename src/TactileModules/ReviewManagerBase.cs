using System;
using System.Collections;

namespace TactileModules.Rating.Scripts.Rating
{
	public abstract class ReviewManagerBase
	{
		protected ReviewManagerBase(string itunesId, string feedbackEmail, string feedbackEmailSubject, string feedbackEmailBody, int askEveryNthRun, int minIntervalSeconds, string feedbackUrl)
		{
		}

		public bool MarkRun() { throw new NotImplementedException(); }

		protected void UpdateConfig(int askEveryNthRun, int minIntervalSeconds, string feedbackUrl) { throw new NotImplementedException(); }

		protected abstract IEnumerator ShowAskForReviewView(Action<AskForReviewViewResult, bool> callback);

		protected abstract IEnumerator ShowFeedbackView(Action<FeedbackResult> callback);
	}
}
