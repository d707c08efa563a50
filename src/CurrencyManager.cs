/*
 * Holds the player's coin and diamond balances and raises a change event with the old and new
 * value whenever either balance actually changes.
 */
using System;
using Fiber = FiberCtrl;

public class CurrencyManager
{
    public CurrencyManager()
    {
    }

    public event Action<CurrencyManager, int, int> CoinsChanged;
    public event Action<CurrencyManager, int, int> DiamondChanged;

    private int coins;
    private int diamonds;

    [JsonSerializable("coins")]
    public int Coins
    {
        get
        {
            return this.coins;
        }
        set
        {
            // Assigning the current value does nothing and raises no event. Otherwise subscribers
            // get the sender plus the old and new values, for example 10 and 15 after adding 5.
            if (this.coins == value)
            {
                return;
            }

            int oldValue = this.coins;
            this.coins = value;

            if (this.CoinsChanged != null)
            {
                this.CoinsChanged(this, oldValue, this.coins);
            }
        }
    }

    [JsonSerializable("diamonds")]
    public int Diamonds
    {
        get
        {
            return this.diamonds;
        }
        set
        {
            if (this.diamonds == value)
            {
                return;
            }

            int oldValue = this.diamonds;
            this.diamonds = value;

            if (this.DiamondChanged != null)
            {
                this.DiamondChanged(this, oldValue, this.diamonds);
            }
        }
    }
}
