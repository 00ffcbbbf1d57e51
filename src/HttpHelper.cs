/*
 * Runs GET and POST requests through WWW coroutines on a self-created GameObject and raises
 * OnHttpRequest with the caller's id when each request finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HttpHelper : MonoBehaviour {
	
	int requestId = 0;
	// static instance
	static GameObject container;
	private static HttpHelper current = null;

	public static HttpHelper Instance
	{
		get
		{
			// The host GameObject and component are created on first access.
			if (current == null)
			{
				container = new GameObject();
				container.name = "HttpHelper";
				current = container.AddComponent(typeof(HttpHelper)) as HttpHelper;
			}			
			return current;
		}
	}

    /// <summary>
    /// The id is whatever the caller passed to get or post, so handlers can tell requests apart.
    /// </summary>
    public delegate void HttpRequestDelegate(int id, WWW www);

	public event HttpRequestDelegate OnHttpRequest; 

	public void get(int id, string url) 
	{
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(id, www));
	}

	public void post(int id, string url, IDictionary<string, string> data) {
		WWWForm form = new WWWForm();
	  	foreach (KeyValuePair<string, string> d in data) 
		{
    		form.AddField(d.Key, d.Value);
		}
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(id, www));
	}
	
	IEnumerator WaitForRequest(int id, WWW www)
	{
		// Waits until the request finishes or fails.
		yield return www;	
		bool hasCompleteListener = (OnHttpRequest != null);
		if (hasCompleteListener)
			OnHttpRequest(id, www);
        // Disposed right after the handlers return, so handlers must read the response during the
        // call.
        www.Dispose();
	}
}
