// Stand-in for the ad network's SDK (the network can't be reached here): it takes native ad
// requests, keeps their placement ids, and answers each with no ad.
using System.Collections.Generic;

public static class AdNetwork
{
    public static readonly List<string> requests = new List<string>();

    public static object RequestNativeAd(string placementId)
    {
        requests.Add(placementId);
        return null;
    }
}
