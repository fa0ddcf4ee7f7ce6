// Stand-in for the Facebook SDK, a sign-in and share service that can't be had here: no network
// and no sign-in. Only the members m_FBController calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate<T>(T result);

public interface ILoginResult { }
public interface IShareResult { }

public class AccessToken
{
    public static AccessToken CurrentAccessToken;
    public string UserId;
    public IEnumerable<string> Permissions;
}

public static class FB
{
    static HideUnityDelegate onHide;
    class ShareResult : IShareResult { }

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn => false;

    public static void Init(InitDelegate onInit, HideUnityDelegate onHideUnity)
    {
        Debug.Log("FB.Init");
        IsInitialized = true;
        onHide = onHideUnity;
        onInit();
    }

    public static void ActivateApp() => Debug.Log("FB.ActivateApp");

    /// <summary>The share dialog covers the game while it is open.</summary>
    public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL,
        FacebookDelegate<IShareResult> callback)
    {
        onHide(false);
        Debug.Log($"share: {contentURL} {contentTitle} {contentDescription} {photoURL}");
        onHide(true);
        callback(new ShareResult());
    }
}
