/*
 * Shows a Unity Ads video and resumes the game afterwards. AdInit initializes the SDK with the
 * game ID. When offline, ShowAd clears GameManager.isStop in the game scene or quits on the title
 * scene. Otherwise it shows the zone if ready and passes the result, or an immediate failure, to
 * AdCallbackhandler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;


public class UnityAdsHelper : Singleton<UnityAdsHelper>
{
    [SerializeField]
    string gameID = "YOUR_UNITY_ADS_GAME_ID";

    string zoneID = "defaultZone";

    protected UnityAdsHelper()
    {
    }

    public void AdInit()
    {
        Advertisement.Initialize(gameID, false);
    }

    public void ShowAd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if(SceneManager.Instance.GetCurrentScene() == SCENE_TYPE.GAME_SCENE)
            {
                GameManager.isStop = false;
            }
            else if (SceneManager.Instance.GetCurrentScene() == SCENE_TYPE.TITLE_SCENE)
            {
                Application.Quit();
            }
        }
        else
        {
            StartCoroutine(WaitForAd());

            // An empty zone id is turned into null before the ready check and the show.
            if (zoneID == string.Empty)
            {
                zoneID = null;
            }

            ShowOptions options = new ShowOptions();
            options.resultCallback = AdCallbackhandler;

            if (Advertisement.IsReady(zoneID))
            {
                Advertisement.Show(zoneID, options);
            }
            else
            {
                AdCallbackhandler(ShowResult.Failed);
            }
        }
    }

    /// <summary>
    /// All results are handled the same way: the game is unpaused, and on the title scene the
    /// application quits.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }

        GameManager.isStop = false;

        if (SceneManager.Instance.GetCurrentScene() == SCENE_TYPE.TITLE_SCENE)
        {
            Application.Quit();
        }
    }

    IEnumerator WaitForAd()
    {
        yield return null;

        while (Advertisement.isShowing)
            yield return null;
    }
}
