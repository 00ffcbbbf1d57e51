/*
 * Posts achievement events to a tracking endpoint through HttpHelper. The singleton is created on
 * first use, and its URL is chosen again on every GetInstance call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionHelper : MonoBehaviour {
    /// <summary>
    /// Request ids are passed to HttpHelper and come back in OnHttpResponce.
    /// </summary>
    private const int POST_GAMECOUNT = 1;
    private const int POST_PLAYTIME = 2;
    private const int POST_ACHIVEMENT = 3;
	private const int POST_SCORE = 4;

    private const string OP_URL = "http://track-op.example:2988/track/event";
    private const string DEV_URL = "http://track-dev.example:2988/track/event";

    private bool isDev;

    private static MissionHelper _instance;
    private string url;
    public static MissionHelper GetInstance()
    {
        if (_instance == null)
        {
            _instance = (new GameObject("MissionHelper")).AddComponent<MissionHelper>();
        }
        
		// The URL is reassigned on every call, not only when the instance is created.
		if (_instance.isDev)
        {
            _instance.url = DEV_URL;
        }
        else {
            _instance.url = OP_URL;
        }        

		return _instance;
	}

	public void sendAchivement(string accountId, string achiveId) {
		// The event is dropped without any message when there is no network or no account id.
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			return;
		}
		
		if (string.IsNullOrEmpty(accountId)) 
		{
			return;
		}
		
		HttpHelper hh = HttpHelper.Instance;
		// Subscribes once, however many sends there are.
		hh.OnHttpRequest -= OnHttpResponce;
		hh.OnHttpRequest += OnHttpResponce;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("account",accountId);
		parameters.Add("packagename","com.TeltaTia.BlackJumper");
		parameters.Add("eventType","achievement");
        parameters.Add("achievementid", achiveId);
		hh.post(POST_ACHIVEMENT, url, parameters);
	}


	/// <summary>
	/// Being subscribed to HttpHelper's shared event, this handler receives every completed
	/// request; only errors produce output.
	/// </summary>
	private void OnHttpResponce(int id, WWW www)
	{        
		if(www.error!=null)
		{
            Debug.Log("[Error] "+ www.error);
			return;
		}

	    switch(id){	                
        	case POST_GAMECOUNT:
        	case POST_PLAYTIME:
        	case POST_ACHIVEMENT:
			case POST_SCORE:

				break;
        }
	}
}
