/*
 * Keeps a count of the video ad units Supersonic Ads reports and answers availability from that
 * count alone. The event handlers set or reset the count, and IsAvailable only reads it.
 */
using System.Collections;
using System.Collections.Generic;

public class AdProviderSupersonicAdsVideo : AdProviderVideos
{
    int adsAvailable = 0;

    public AdProviderSupersonicAdsVideo(string appKey)
    {
    }

    private void HandleVideoDidUpdateAdUnitsEvent(Hashtable result)
    {
        if (result.ContainsKey("numOfAdUnits"))
        {
            // The value may arrive as a double or as a string; 3.0 becomes 3, and an unparsable
            // string leaves the count at 0.
            if (result["numOfAdUnits"].GetType() == typeof(double))
                adsAvailable = (int)((double)result["numOfAdUnits"]);
            else if (result["numOfAdUnits"].GetType() == typeof(string))
                int.TryParse((string)result["numOfAdUnits"], out adsAvailable);
        }
        else
        {
            // A report without the key counts as no ads.
            adsAvailable = 0;
        }
    }

    private void HandleVideoDidFailInitWithErrorEvent(Hashtable result)
    {
        adsAvailable = 0;
    }

    private void HandleVideoNoMoreOffersEvent()
    {
        adsAvailable = 0;
    }

    public override bool IsAvailable(string gameLocation)
    {
        // Any positive count means available, whatever the game location.
        return adsAvailable > 0;
    }

    public override IEnumerator Show(string gameLocation, System.Action<bool> didComplete)
    {
        yield break;
    }
}
