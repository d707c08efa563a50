/// <summary>
/// The player's part in a special event; it keeps no values yet, so it is saved as an empty
/// object.
/// </summary>
public class SpecialEventManager
{
}
