using System;

/// <summary>
/// While it runs, cloud bridges show and carry the skater (GamePlayer.EnterRainbow).
/// </summary>
[Serializable]
public class Cloud : Powerup
{
}
