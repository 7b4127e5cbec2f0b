using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance;

    private void Awake()
    {
        // Set in Awake so other scripts can use Instance from their Start; if several copies
        // exist, the last one awakened wins.
        Instance = this;
    }

    private void Start()
	{
        // A second instance, for example after a scene reload, skips Init and only reports
        // activation.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
	}

	private void InitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity(bool isGameShown)
	{
		// Overwrites whatever timeScale the game had set; resuming always restores normal speed 1.
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// A call with just a URL resolves to this overload rather than the one below, so no share
	/// callback runs.
	/// </summary>
	public void ShareFB(string contenturl = "")
	{
		if (FB.IsInitialized)
		{
            FB.ShareLink(contentURL: new Uri(contenturl), contentTitle: string.Empty, contentDescription: string.Empty, photoURL: null, callback: null);
		}
	}

    public void ShareFB(string contenturl = "", string contentTitle = "", string contentDescription = "", string photourl = "", FacebookDelegate<IShareResult> callback = null)
    {
        if (FB.IsInitialized)
        {
            FB.ShareLink(contentURL: new Uri(contenturl), contentTitle: contentTitle, contentDescription: contentDescription, photoURL: new Uri(photourl), callback: callback ?? ShareCallback);
        }
    }

    void ShareCallback(IShareResult result)
	{
		// A cancelled share also takes this branch, so the logged error text can be blank.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: " + result.Error);
		}
		else if (!String.IsNullOrEmpty(result.PostId))
		{
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		}
		else
		{
			// Share succeeded without postID
			Debug.Log("ShareLink success!");
		}
	}
}
