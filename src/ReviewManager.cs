/*
 * Adapts the shared review-prompt logic to this game by passing in its constants and configuration
 * values and by showing its own overlay views. Configuration updates are forwarded to the base, so
 * the run interval, minimum interval and feedback URL stay current. Each view coroutine pushes a
 * view, yields one frame at a time until the view finishes, then reports the result through the
 * callback.
 */
using UnityEngine;
using System.Collections;
using TactileModules.Rating.Scripts.Rating;

public class ReviewManager : ReviewManagerBase
{
    private GameDirector director;

    public ReviewManager(GameDirector director) : base(Constants.ITUNES_ID, Constants.REVIEW_FEEDBACK_EMAIL, Constants.REVIEW_FEEDBACK_EMAIL_SUBJECT, Constants.REVIEW_FEEDBACK_EMAIL_BODY, director.ConfigurationManager.Config.AskForReviewEveryNthRun, director.ConfigurationManager.Config.AskForReviewMinInterval, director.ConfigurationManager.Config.AskForReviewFeedbackUrl)
    {
        this.director = director;
        director.ConfigurationManager.ConfigurationUpdated += HandleConfigurationUpdated;
    }

    private void HandleConfigurationUpdated(Configuration config)
    {
        UpdateConfig(config.AskForReviewEveryNthRun, config.AskForReviewMinInterval, config.AskForReviewFeedbackUrl);
    }

    protected override IEnumerator ShowAskForReviewView(System.Action<AskForReviewViewResult, bool> callback)
    {
        var view = director.Game.GameMenu.OverlayViews.PushView<RatingView>();
        view.Show(director.UserSettings);

        while (!view.Finished)
        {
            yield return null;
        }

        callback(view.AskForReviewViewResult, view.DontAskAgainResult);
    }

    protected override IEnumerator ShowFeedbackView(System.Action<FeedbackResult> callback)
    {
        var view = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
        view.ShowMessage(Language.Get("WHAT_WOULD_IT_TAKE"), Language.Get("EMAIL_US_BTN"), Language.Get("NOT_NOW_BTN"));

        // Waiting also stops if the view's object is deactivated, and one more frame is yielded
        // before ExitCode is read.
        while (!view.Finished && view.gameObject.activeSelf)
        {
            yield return null;
        }
        yield return null;

        // ExitCode is cast straight to FeedbackResult, so the enum values must line up with the
        // message box's exit codes.
        callback((FeedbackResult)view.ExitCode);
    }
}
