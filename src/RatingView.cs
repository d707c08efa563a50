using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RatingView : View, IGameView
{
	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public bool Finished { get { throw new NotImplementedException(); } }
	public TactileModules.Rating.Scripts.Rating.AskForReviewViewResult AskForReviewViewResult { get { throw new NotImplementedException(); } }
	public bool DontAskAgainResult { get { throw new NotImplementedException(); } }
	public void Show(UserSettingsManager userSettings) { throw new NotImplementedException(); }
}
