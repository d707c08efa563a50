/*
 * Receives Supersonic Ads plugin callbacks as string messages and raises them again as static C#
 * events. The video callbacks parse their string into an int before raising the event.
 */
using Prime31;


public class SupersonicAdsAndroidManager : AbstractManager
{
	public SupersonicAdsAndroidManager()
    {}

	static SupersonicAdsAndroidManager()
    {
	    // Registers this type with the Prime31 manager base so the callbacks below can be
	    // delivered to it.
	    initialize(typeof(SupersonicAdsAndroidManager));
	}
	
	
	// Events
	public static event System.Action interstitialInitSuccessEvent;
	public static event System.Action<string> interstitialInitFailEvent;
	public static event System.Action interstitialLoadedEvent;
	public static event System.Action<string> interstitialLoadedFailEvent;
	public static event System.Action interstitialAdClosedEvent;
	
	public static event System.Action<int> videoInitSuccessEvent;
	public static event System.Action<string> videoInitFailEvent;
	public static event System.Action videoClosedEvent;
	public static event System.Action videoNoMoreOffersEvent;
	public static event System.Action<int> videoCreditedEvent;	
	
	
	// Handlers
	public void interstitialInitSuccess(string dummy)
	{
		// The string argument is not used; only the event is raised.
		interstitialInitSuccessEvent.fire();
	}
	
	public void interstitialInitFail(string description)
	{
		// The failure description is passed through unchanged.
		interstitialInitFailEvent.fire(description);
	}
	
	public void interstitialLoaded(string dummy)
	{
		interstitialLoadedEvent.fire();
	}
	
	public void interstitialLoadedFail(string message)
	{
		interstitialLoadedFailEvent.fire(message);
	}
	
	public void interstitialAdClosed(string empty)
	{
		interstitialAdClosedEvent.fire();
	}
	
	public void videoInitSuccess(string numAdUnitsString)
	{
		int numAdUnits = 0;
		// If the string does not parse, TryParse sets the count to 0, so "abc" raises the event
		// with 0.
		int.TryParse(numAdUnitsString, out numAdUnits);
		
		// The parsed ad unit count is the event's argument.
		videoInitSuccessEvent.fire(numAdUnits);
	}
	
	public void videoInitFail(string description)
	{
		videoInitFailEvent.fire(description);
	}
	
	public void videoClosed(string empty)
	{
		videoClosedEvent.fire();
	}
	
	public void videoNoMoreOffers(string empty)
	{
		// The string argument is not used.
		videoNoMoreOffersEvent.fire();
	}
	
	public void videoCredited(string creditsString)
	{
		int numCredits = 0;
		// A bad credits string likewise reaches listeners as 0.
		int.TryParse(creditsString, out numCredits);
		
		videoCreditedEvent.fire(numCredits);
	}
}
