/*
 * Calls init on each NativeAdContainer that is loaded, including inactive ones, but only when its
 * hideFlags are None; nativeAds is a serialised list pairing each key with a placement id.
 */
using UnityEngine;

public class NativeAdService : MonoBehaviour {

    [System.Serializable]
    public struct native
    {
        public string key;
        public string placementid;
    }
    public native[] nativeAds;

    // Use this for initialization
    void Start () {
        Object[] controllers = Resources.FindObjectsOfTypeAll(typeof(NativeAdContainer));
        foreach (Object o in controllers)

        {
            NativeAdContainer ac = o as NativeAdContainer;
            if (ac.hideFlags == HideFlags.None)
            {
                ac.init();
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
