/*
 * Builds the boost shop row and its optional free-boost button, which is unlocked by watching an
 * ad. Initialize must run first: it creates one button per boost definition from a hidden prefab,
 * binds the currency bar and subscribes to controller moves. AlignButtons lays out the row and
 * runs again after every purchase and every refresh. The free-boost path runs FreeBoostClicked,
 * then the WatchAd coroutine, then activates a random boost and refreshes the row. A busy flag
 * stops a second ad from starting while one is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoostMenu : MonoBehaviour
{
	public GameObject boostMenuButtonPrefab;
	public UIContainer buttonArea;
	public Instantiator2 currencyBar;
	public GameObject freeBoost;
	
	List<BoostMenuButton> buttons;
	List<Transform> buttonsToAlign;
	
	GameMenu gameMenu;
	CurrencyBar currencyBarInstance;
	bool isFreeBoostAvailable;
	
	float buttonWidth;

	bool isFreeBoostClicked;
	
	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
		
		buttons = new List<BoostMenuButton>();
		buttonsToAlign = new List<Transform>();
		
		// Buttons keep the database order, and each one's index is its position here. The
		// controller handler depends on that index.
		foreach(BoostDefinition def in gameMenu.Game.Director.boostDatabase.entities)
		{
			BoostMenuButton button = CreateButton(def, buttons.Count);
			buttons.Add(button);
			buttonsToAlign.Add(button.transform);
		}
		
		currencyBar.DisableAutomaticInstanceCreation = true;
		
		currencyBarInstance = currencyBar.GetInstanceAs<CurrencyBar>();
		currencyBarInstance.Initialize(gameMenu.Game, 
			gameMenu.Game.Director.UserSettings.Currency,
			gameMenu.OverlayViews,
			true);
		
		isFreeBoostAvailable = false;

		isFreeBoostClicked = false;
		
		// Every clone shares the prefab's width, so a single value drives the layout spacing.
		buttonWidth = boostMenuButtonPrefab.GetComponent<UIContainer>().size.x;
		
		// Each controller direction is routed to a button through MovedEventHandler.
		ControllerInputManager.Instance.movedEvent += MovedEventHandler;
	}
	
	public void PreWarm()
	{
		currencyBarInstance.ForceUpdate();
	}
	
	BoostMenuButton CreateButton(BoostDefinition boostDefinition, int index)
	{
		GameObject obj = (GameObject)Instantiate(boostMenuButtonPrefab);
		// The clone gets the prefab's parent, so all buttons sit in the same container as the
		// template.
		obj.transform.parent = boostMenuButtonPrefab.transform.parent;
		BoostMenuButton btn = obj.GetComponent<BoostMenuButton>();
		btn.Initialize(gameMenu.Game, boostDefinition, index);
		obj.SetActive(true);
		// After any purchase the row is realigned, because activating a boost can change whether
		// the free button is shown.
		btn.OnPurchased += AlignButtons;
		return btn;
	}
	
	/// <summary>
	/// This is a linear search by reference. It returns null when no button uses the definition.
	/// </summary>
	BoostMenuButton GetBoostButtonFromBoostDefinition(BoostDefinition boostDef)
	{
		for(int i = 0; i < buttons.Count; i++)
		{
			if(buttons[i].BoostDefinition == boostDef)
			{
				return buttons[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Places all visible buttons in one row centred on the parent. With 3 buttons plus the free
	/// one and a width of 100, the total is 400 and the start is -150, so the x positions are -150,
	/// -50, 50 and 150.
	/// </summary>
	void AlignButtons()
	{
		// This trims the free-boost transform appended on an earlier pass, so it is never added
		// twice.
		while(buttonsToAlign.Count != buttons.Count) { buttonsToAlign.RemoveAt(buttonsToAlign.Count - 1); }
		
		UpdateFreeButton();
		if(isFreeBoostAvailable)
		{
			buttonsToAlign.Add(freeBoost.transform);
		}
		
		float size = buttonsToAlign.Count * buttonWidth;
		// The negative z value puts the buttons slightly in front of the container.
		Vector3 startPosition = new Vector3(-size * 0.5f + buttonWidth * 0.5f, 0f, -0.01f);
		Vector3 horizontalMove = new Vector3(buttonWidth, 0f, 0f);
		
		for(int i = 0; i < buttonsToAlign.Count; i++)
		{
			buttonsToAlign[i].localPosition = startPosition + horizontalMove * i;
		}
	}
	
	public void UpdateButtons()
	{
		AlignButtons();
		foreach(BoostMenuButton button in buttons)
		{
			button.UpdateUI();
		}
	}

	public void MovedEventHandler(ControllerInputManager.Direction direction)
	{
		// The direction's enum value is used directly as a button index. Values past the last
		// button are ignored.
		int index = (int)direction;

		if(index >= buttons.Count)
			return;

		buttons[index].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// The free button shows only when an ad manager exists, it reports a free-boost video, and at
	/// least one boost is still inactive. With all 3 boosts active, the button is hidden.
	/// </summary>
	void UpdateFreeButton()
	{
		isFreeBoostAvailable = gameMenu.Game.Director.AdProviderManager == null ? false : gameMenu.Game.Director.AdProviderManager.IsFreeBoostVideoAvailable(true);
		
		if(isFreeBoostAvailable)
		{
			int activeBoostAmount = 0;
			for(int i = 0; i < buttons.Count; i++)
			{
				Boost boost = buttons[i].Boost;
				if(boost.IsActivated)
				{
					activeBoostAmount++;
				}
			}
			
			isFreeBoostAvailable = activeBoostAmount < buttons.Count;
		}
		
		freeBoost.SetActive(isFreeBoostAvailable);
	}
	
	void FreeBoostClicked(UIEvent e)
	{
		if(isFreeBoostClicked)
			return;

		// The flag stays set until WatchAd finishes, which blocks repeated taps during the ad.
		isFreeBoostClicked = true;
		FiberCtrl.Pool.Run(WatchAd(), false);
	}
	
	IEnumerator WatchAd()
	{
		bool wasSuccess = false;
		
		yield return gameMenu.Game.Director.AdProviderManager.ShowFreeBoostVideo((amount)=>
		{
			// The ad counts as successful only if it reports a reward amount above zero.
			wasSuccess = amount > 0;
		});
		
		if(wasSuccess)
		{
			Boost boostToEnable = gameMenu.Game.Director.UserSettings.Boosts.FindUnActivatedRandomBoost();
			
			if(boostToEnable != null)
			{
				boostToEnable.Amount++;
				boostToEnable.IsActivated = true;
				
				// The refresh runs before the animation so the layout already reflects the newly
				// activated boost. That can also hide the free button.
				UpdateButtons();
				
				BoostMenuButton button = GetBoostButtonFromBoostDefinition(boostToEnable.Definition);

				if(button != null)
				{
					gameMenu.Game.Director.Sounds.purchaseButtonClick.Play();
					FiberCtrl.Pool.Run(button.AnimateReceivedForFree(), false);
				}
			}else
			{
				UpdateButtons();
			}
		}else
		{
			UpdateButtons();
		}

		isFreeBoostClicked = false;
	}
}
