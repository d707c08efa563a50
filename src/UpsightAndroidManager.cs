/*
 * Turns the plugin's dismiss and fail callbacks, each naming a placement, into static events that
 * AdProviderUpsight subscribes to while it shows a placement.
 */
using Prime31;


public class UpsightAndroidManager : AbstractManager
{
	public UpsightAndroidManager()
    {}

	static UpsightAndroidManager()
    {
	    AbstractManager.initialize( typeof( UpsightAndroidManager ) );
	}
	
	#region events
	
	public static event System.Action<string> didDismissContentEvent;
	public static event System.Action<string> didFailEvent;
	
	#endregion

	#region native callbacks
	
	/// <summary>
	/// Fire events
	/// </summary>
	public void didDismissContent(string placement)
    {
		// Outside a show nothing may be subscribed, so the event is raised only when it has
		// handlers.
		if (didDismissContentEvent != null)
            didDismissContentEvent(placement); 
    }
    public void didFail(string placement)
    {
		if (didFailEvent != null)
            didFailEvent(placement); 
    }

	
	#endregion
}
