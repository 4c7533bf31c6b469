using UnityEngine;

public class NativeAdContainer : MonoBehaviour
{
    public string key;
    public object ad;

    // Asks the ad network for a native ad with the placement id of this container's key.
    public void init()
    {
        foreach (NativeAdService.native n in FindObjectOfType<NativeAdService>().nativeAds)
        {
            if (n.key == key)
                ad = AdNetwork.RequestNativeAd(n.placementid);
        }
    }
}
