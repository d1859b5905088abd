// Stand-in for the Facebook SDK: sign-in and the network are not rebuilt. Init calls back at once,
// Login answers at once as a signed-in local user, and Feed writes what it would post to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
    public static string UserId { get; private set; } = "";

    public static void Init(Action onInitComplete, Action<bool> onHideUnity)
    {
        onInitComplete();
    }

    public static void Login(string scope, Action<FBResult> callback)
    {
        UserId = "local-user";
        callback(new FBResult { Text = "logged in as " + UserId + " with " + scope });
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
        Action<FBResult> callback)
    {
        Debug.Log("FB.Feed (not posted, no network): " + linkName + " | " + linkCaption + " | " + link);
        callback(new FBResult { Text = "shared" });
    }
}

public class FBResult
{
    public string Text;
    public string Error;
}

public static class FbDebug
{
    public static void Log(string message) { Debug.Log(message); }
}
