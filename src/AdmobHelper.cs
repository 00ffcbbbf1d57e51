/*
 * Loads and shows a single Google Mobile Ads interstitial. SetAdmobInit must run before ShowAD,
 * because ShowAD uses the interstitial that SetAdmobInit creates.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobHelper : Singleton<AdmobHelper>
{
    // ADMOB_UINT_ID
    private const string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
    InterstitialAd interstitial;
    AdRequest request;

    public void SetAdmobInit()
    {
        // The ad object and the request are built on the first call and then reused, so later
        // calls only start a new load.
        if (interstitial == null)
        {
            interstitial = new InterstitialAd(adUnitId);
        }

        if (request == null)
        {
            request = new AdRequest.Builder().Build();
        }

        interstitial.LoadAd(request);
    }

    public void ShowAD()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
