using System;
using System.Collections;
using UnityEngine;

namespace TactileModules.Rating.Scripts.Rating
{
	/// <summary>
	/// Asks for a review every Nth run once the minimum interval since the first run or the last ask
	/// has passed. A high rating opens the review page, a low one offers the feedback mail. Once the
	/// player rated, or asked not to be asked again, the answer is kept and the game never asks again.
	/// </summary>
	public abstract class ReviewManagerBase
	{
		private string feedbackEmail;
		private string feedbackEmailSubject;
		private string feedbackEmailBody;
		private int askEveryNthRun;
		private int minIntervalSeconds;
		private string feedbackUrl;

		protected ReviewManagerBase(string itunesId, string feedbackEmail, string feedbackEmailSubject, string feedbackEmailBody, int askEveryNthRun, int minIntervalSeconds, string feedbackUrl)
		{
			this.feedbackEmail = feedbackEmail;
			this.feedbackEmailSubject = feedbackEmailSubject;
			this.feedbackEmailBody = feedbackEmailBody;
			this.UpdateConfig(askEveryNthRun, minIntervalSeconds, feedbackUrl);
		}

		/// <summary>
		/// Counts a run; true when this run asks for a review, and the asking has started.
		/// </summary>
		public bool MarkRun()
		{
			if (PlayerPrefs.GetInt("ReviewManagerAnswered", 0) == 1)
			{
				return false;
			}
			int now = (int)DateTime.UtcNow.ToUtcEpoch();
			if (!PlayerPrefs.HasKey("ReviewManagerLastAsked"))
			{
				PlayerPrefs.SetInt("ReviewManagerLastAsked", now);
			}
			int runs = PlayerPrefs.GetInt("ReviewManagerRuns", 0) + 1;
			bool ask = runs >= this.askEveryNthRun && now - PlayerPrefs.GetInt("ReviewManagerLastAsked", now) >= this.minIntervalSeconds;
			PlayerPrefs.SetInt("ReviewManagerRuns", ask ? 0 : runs);
			if (ask)
			{
				PlayerPrefs.SetInt("ReviewManagerLastAsked", now);
				FiberCtrl.Pool.Run(this.AskForReview(), false);
			}
			return ask;
		}

		protected void UpdateConfig(int askEveryNthRun, int minIntervalSeconds, string feedbackUrl)
		{
			this.askEveryNthRun = askEveryNthRun;
			this.minIntervalSeconds = minIntervalSeconds;
			this.feedbackUrl = feedbackUrl;
		}

		private IEnumerator AskForReview()
		{
			AskForReviewViewResult result = AskForReviewViewResult.Later;
			bool dontAskAgain = false;
			yield return this.ShowAskForReviewView((AskForReviewViewResult r, bool d) =>
			{
				result = r;
				dontAskAgain = d;
			});
			if (result == AskForReviewViewResult.Review)
			{
				Application.OpenURL(this.feedbackUrl);
			}
			else if (result == AskForReviewViewResult.Feedback)
			{
				FeedbackResult feedback = FeedbackResult.Cancel;
				yield return this.ShowFeedbackView((FeedbackResult f) => feedback = f);
				if (feedback == FeedbackResult.Email)
				{
					Application.OpenURL("mailto:" + this.feedbackEmail + "?subject=" + Uri.EscapeDataString(this.feedbackEmailSubject) + "&body=" + Uri.EscapeDataString(this.feedbackEmailBody));
				}
			}
			if (dontAskAgain || result != AskForReviewViewResult.Later)
			{
				PlayerPrefs.SetInt("ReviewManagerAnswered", 1);
			}
		}

		protected abstract IEnumerator ShowAskForReviewView(Action<AskForReviewViewResult, bool> callback);

		protected abstract IEnumerator ShowFeedbackView(Action<FeedbackResult> callback);
	}
}
