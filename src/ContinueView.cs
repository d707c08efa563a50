/*
 * Shows a timed continue offer and reports whether the player paid, watched a free-continue video,
 * or let it expire. Initialize must run first to create the manual fiber; Show resets state and
 * starts Logic on that fiber, which Update steps every frame. Button handlers only set shared
 * flags that Logic polls, and it reports through the callback before setting exit.
 */
using System;
using System.Collections;
using Fibers;
using InControl;
using UnityEngine;

public class ContinueView : View, IGameView
{
	public enum ContinueType
	{
		None,
		HardCurrency,
		Free
	}

	public UILabel priceLabel;

	public UIPieSprite timer;

	public UILabel timerLabel;

	public UILabel skipInstructions;

	public UnityEngine.GameObject freeContinuePivot;

	public Instantiator2 currencyBar;

	private static float Duration = 3f;

	private bool exit;

	private Game game;

	private Fiber fiber;

	private bool continueClicked;

	private float countDown;

	private bool isFreeContinueClicked;

	private bool freeContinueSucceeded;

	public bool Finished
	{
		// Once exit is set, each read refills countDown, so NormalizedTime then reads 0.
		get
		{
			if (exit)
			{
				countDown = Duration;
			}
			return exit;
		}
	}

	public float NormalizedTime
	{
		get
		{
			return 1f - Mathf.Clamp01(countDown / Duration);
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
		fiber = new Fiber(FiberBucket.Manual);
		currencyBar.DisableAutomaticInstanceCreation = true;
		currencyBar.GetInstanceAs<CurrencyBar>().Initialize(gameMenu.Game, gameMenu.Game.Director.UserSettings.Currency, gameMenu.OverlayViews, false);
		countDown = Duration;
	}

	public void Show(Action<ContinueType> callback, ShopItem priceItem)
	{
		freeContinueSucceeded = false;
		exit = false;
		continueClicked = false;
		countDown = Duration;
		priceLabel.text = priceItem.GetFormattedPrice(null, null);

		if (ControllerInputManager.Instance.IsJoystickPresent)
		{
			skipInstructions.text = NGUILocalization.Get("TAP_B_TO_SKIP");
			ControllerInputManager.Instance.RefreshGroups();
		}
		else
		{
			skipInstructions.text = NGUILocalization.Get("TAP_TO_SKIP");
		}

		fiber.Start(Logic(callback, priceItem));
		UpdateFreeButton();
	}

	private void Update()
	{
		if (fiber != null)
		{
			fiber.Step();
		}

		// Pressing Action2 or Escape halves the remaining time, e.g. 2 seconds left become 1.
		if (InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyDown(KeyCode.Escape))
		{
			countDown *= 0.5f;
		}
	}

	private IEnumerator Logic(Action<ContinueType> callback, ShopItem priceItem)
	{
		ContinueType result = ContinueType.None;

		while (true)
		{
			// Sweeps from 0 at full time to 360 at expiry; 1.5 of 3 seconds left gives 180.
			timer.DeltaAngle = Mathf.Lerp(0f, 360f, 1f - Mathf.Clamp01(countDown / Duration));

			if (continueClicked)
			{
				bool purchaseDone = false;

				// The purchase callback overwrites continueClicked with the outcome, so a failed
				// purchase clears it and the countdown resumes.
				FiberCtrl.Pool.Run(priceItem.Purchase(game, delegate(bool obj)
				{
					continueClicked = obj;
					purchaseDone = true;
				}), false);

				// The countdown is paused here because the decrement below is not reached while
				// waiting.
				while (!purchaseDone)
				{
					yield return null;
				}

				if (continueClicked)
				{
					result = ContinueType.HardCurrency;
					break;
				}
			}

			if (isFreeContinueClicked)
			{
				// The countdown also stays paused while the video plays, until WatchAd clears the
				// flag.
				while (isFreeContinueClicked)
				{
					yield return null;
				}

				if (freeContinueSucceeded)
				{
					result = ContinueType.Free;
					break;
				}
			}

			if (countDown <= 0f)
			{
				break;
			}

			countDown -= Time.deltaTime;
			// Rounds up, so 0.2 seconds left shows 1.
			timerLabel.text = Mathf.CeilToInt(countDown).ToString();
			yield return null;
		}

		callback(result);
		exit = true;
	}

	private void ContinueClicked(UIEvent e)
	{
		continueClicked = true;
	}

	private bool IsFreeContinueAvailable()
	{
		// A free continue is offered only when none has been used this session and the ad manager
		// reports a video.
		if (game.Session.ContinuesUsed > 0)
		{
			return false;
		}

		return (game.Director.AdProviderManager != null) ? game.Director.AdProviderManager.IsFreeContinueVideoAvailable(reportNotAvailable: true) : false;
	}

	private void UpdateFreeButton()
	{
		freeContinuePivot.SetActive(IsFreeContinueAvailable());
	}

	private void FreeContinueClicked(UIEvent e)
	{
		// Ignores clicks while a video is already running.
		if (!isFreeContinueClicked)
		{
			isFreeContinueClicked = true;
			FiberCtrl.Pool.Run(WatchAd(), false);
		}
	}

	private IEnumerator WatchAd()
	{
		bool wasSuccess = false;

		yield return game.Director.AdProviderManager.ShowFreeContinueVideo(delegate(int amount)
		{
			// Any positive reward amount counts as success.
			wasSuccess = amount > 0;
		});

		if (wasSuccess)
		{
			freeContinueSucceeded = true;
		}

		isFreeContinueClicked = false;
	}

	private void CancelClicked(UIEvent e)
	{
		countDown *= 0.5f;
	}
}
