// Stand-in for the ad network's interstitial component: a plain stand-in that prints what it would do.
using UnityEngine;

public class ADadmob : MonoBehaviour
{
    public bool loaded;

    public void LoadInterstitialAd()
    {
        loaded = true;
        Debug.Log("ADadmob: interstitial loaded");
    }

    public void ShowInterstitialAd()
    {
        if (!loaded) return;
        loaded = false;
        Debug.Log("ADadmob: interstitial shown");
    }
}
