/*
 * Forwards game happenings to OnEvent subscribers as an event type, an amount and an absolute
 * flag. The shorter FireEvent overloads default the amount to 1 and the flag to false. Coin
 * spending is reported only after BindToGame subscribes to the currency.
 */
using System;
using UnityEngine;

public class GameEventManager
{
    public event EventHandler OnEvent;

    //
    // methods
    //
    public void FireEvent(GameEventType eventType)
    {
        FireEvent(eventType, 1);
    }

    public void FireEvent(GameEventType eventType, int amount)
    {
        FireEvent(eventType, amount, false);
    }

    public void FireEvent(GameEventType eventType, int amount, bool isAbsolute)
    {
        if (OnEvent != null)
            OnEvent.Invoke(this, eventType, amount, isAbsolute);
    }

    public void BindToGame(Game game)
    {
        game.Director.UserSettings.Currency.CoinsChanged += HandleGameDirectorUserSettingsCurrencyCoinsChanged;
    }

    private void HandleGameDirectorUserSettingsCurrencyCoinsChanged(CurrencyManager obj, int lastCoins, int newCoins)
    {
        // If coins drop from 100 to 70, the delta is 30 and CoinsSpend fires with 30. A gain gives
        // zero or less and fires nothing.
        int delta = lastCoins - newCoins;
        if (delta > 0) 
        {
            FireEvent(GameEventType.CoinsSpend, delta);
        }
    }

    public delegate void EventHandler(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute);
}
