/*
 * Wraps the boost menu as a pre-run game view. Show refreshes the boosts, forces every widget to
 * redraw and hides the skip controls. ShowSkip pops those controls in with a short scale
 * animation. A Go tap is reported through OnGoClicked unless it lands in a top corner.
 */
using UnityEngine;

public class BoostView : View, IGameView
{
	public BoostMenu boostMenu;
	public GameObject tapToSkip;
	public GameObject SkipButton;

	bool isFinished;

	public System.Action OnGoClicked;

	public void Initialize(GameMenu gameMenu)
	{
		boostMenu.Initialize(gameMenu);
	}

	public void Show()
	{
		boostMenu.UpdateButtons(); // free boost might have changed state
		boostMenu.PreWarm();
		isFinished = false;

		// Passing true includes inactive children, so hidden widgets are also redrawn.
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
		for(int i = 0; i < widgets.Length; i++)
		{
			widgets[i].ForceUpdate();
		}

		tapToSkip.SetActive(false);
		SkipButton.SetActive(false);
	}

	public bool Finished
	{
		get
		{
			return isFinished;
		}
		set
		{
			isFinished = value;
		}
	}

	void GoClicked(UIEvent e)
	{
		if(UICamera.currentTouch != null)
		{
			Vector2 currentTouchPosition = UICamera.currentTouch.pos;
			// A touch is ignored when it is in the outer 10% on either side and in the highest 10%
			// of screen y. On a 1000x800 screen, that means x below 100 or above 900, with y above
			// 720.
			bool exitState = 
				(currentTouchPosition.x > Screen.width * 0.9f || currentTouchPosition.x < Screen.width * 0.1f) &&
				(currentTouchPosition.y > Screen.height * 0.9f);

			if(exitState)
				return;
		}
	
		tapToSkip.SetActive(false);

		if(OnGoClicked != null)
		{
			OnGoClicked();
		}
	}

	public void ShowSkip()
	{
		// The skip prompt appears only once; further calls while it is visible do nothing.
		if( tapToSkip.activeSelf )
			return;

		tapToSkip.SetActive( true );
		SkipButton.SetActive( true );

		// The prompt scales from zero to full size over 0.2 seconds.
		FiberCtrl.Pool.Run(
			FiberAnimations.ScaleTransform(tapToSkip.transform, Vector3.zero, Vector3.one, AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f ), 0.2f ),
			false );
	}
}
