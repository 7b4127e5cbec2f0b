// Stand-in for the Facebook SDK for Unity (Facebook.Unity): Init succeeds, ShareLink records the share and answers success without a post id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    internal class ShareResult : IShareResult
    {
        public string Error { get { return null; } }
        public bool Cancelled { get { return false; } }
        public string PostId { get { return null; } }
    }

    public static class FB
    {
        /// <summary>Every ShareLink call, in order (tests read it).</summary>
        public static readonly List<(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL)> Shares
            = new List<(Uri, string, string, Uri)>();

        static FB()
        {
            Host.OnReset += () =>
            {
                IsInitialized = false;
                Shares.Clear();
            };
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// Empty here, unlike the Facebook SDK, which logs an app-activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Shares.Add((contentURL, contentTitle, contentDescription, photoURL));
            Debug.Log("[Facebook] share " + contentURL);
            // The callback runs before ShareLink returns, unlike the SDK, which answers only once
            // the share dialog closes.
            if (callback != null) callback(new ShareResult());
        }
    }
}
