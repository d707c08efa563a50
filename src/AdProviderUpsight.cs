/*
 * Shows Upsight interstitials by mapping game locations to placements. Every distinct placement is
 * preloaded at construction. IsAvailable reports whether a placement is displayable and starts a
 * preload if it is not. Show waits for loading, asks the caller whether to go ahead, then shows
 * the placement. It waits for a dismiss or fail event for that placement and preloads it again.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class AdProviderUpsight : AdProviderInterstitials
{
    HashSet<string> placements;
    Dictionary<string, string> gameLocationsMap;

    public AdProviderUpsight(string appToken, string appSecret, Dictionary<string, string> gameLocationsMap)
    {
        // Building a set from the map's values means a placement shared by several locations is
        // preloaded once.
        placements = new HashSet<string>(gameLocationsMap.Values);
        this.gameLocationsMap = gameLocationsMap;
        
        bool debugLog = false;
        UpsightAndroid.init(appToken, appSecret, debugLog);
                        
        CacheAll();
    }

    string PlacementFromGameLocation(string location)
    {
        if(gameLocationsMap.ContainsKey(location))
        {
            return gameLocationsMap[location];
        }
        else
        {
            // An unknown location falls back to the first entry the dictionary enumerates; an
            // empty map yields an empty string.
            foreach (var gameLocation in gameLocationsMap)
            {
                return gameLocation.Value;
            }
        }
        return string.Empty;
    }

    void CacheAll()
    {
        foreach(string placement in placements)
        {
            Cache(placement);
        }
    }

    void Cache(string placement)
    {
        UpsightAndroid.preloadPlacement(placement);
    }

    bool IsCached(string placement)
    {
        return UpsightAndroid.isDisplayable(placement);
    }

    bool IsCaching(string placement)
    {
        return UpsightAndroid.isPreloading(placement);
    }

    public override bool IsAvailable(string gameLocation)
    {
        string placement = PlacementFromGameLocation(gameLocation);
        if (IsCached(placement))
            return true;

        Cache(placement);
        return false;
    }

    public override IEnumerator Show(string gameLocation, bool requireCached, Func<bool> shouldShowCallback)
    {
        string placement = PlacementFromGameLocation(gameLocation);

        // When a cached ad is required but not ready, this only starts a preload and ends without
        // showing anything.
        if (requireCached && !IsCached(placement))
            Cache(placement);
        else
            yield return ShowInternal(placement, shouldShowCallback);
    }
    
    IEnumerator ShowInternal(string placement, Func<bool> shouldShowCallback)
    {       
        // A preload already in flight is awaited one frame at a time; otherwise one is started and
        // awaited.
        if (IsCaching(placement))
        {
            while (IsCaching(placement))
                yield return null;
        }
        else if (!IsCached(placement))
        {
            Cache(placement);
            while (IsCaching(placement))
                yield return null;
        }
        
        // If the placement is still not displayable after loading, nothing is shown.
        if (!IsCached(placement))
        {
            yield break;
        }       
        
        // The callback is asked only once the ad is ready, so the caller can still decline at the
        // last moment.
        if( !shouldShowCallback() )
		{
			yield break;
		}
                
        bool completed = false;
        // The manager's events are static and shared by all placements, so each handler ignores
        // callbacks for other placements.
        Action<string> handleDidDismissContentEvent = (string placementCb) =>
        {
            if (placementCb == placement)
                completed = true;
        };

        Action<string> handleDidFailEvent = (string placementCb) =>
        {
            if (placementCb == placement)
                completed = true;
        };

        UpsightAndroidManager.didDismissContentEvent += handleDidDismissContentEvent;
        UpsightAndroidManager.didFailEvent += handleDidFailEvent;

        UpsightAndroid.showPlacement(placement);

        while (!completed)
            yield return null;

        // Removing the handlers keeps these closures from staying attached to the static events
        // after the show ends.
        UpsightAndroidManager.didDismissContentEvent -= handleDidDismissContentEvent;
        UpsightAndroidManager.didFailEvent -= handleDidFailEvent;
        
        // Preloading again readies the placement for its next show.
        Cache(placement);
    }
}
