// Stand-ins for the ad SDK (AppLovin: records the key and logs, serves no ads), the in-app
// purchase script with its store (InApp: billing is not rebuilt, every purchase is answered
// unpaid and nothing is granted or recorded) and the cross-platform input kit
// (CrossPlatformInput: virtual axes and buttons that the host's part sets, as the on-screen
// controls would).
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
    public static string sdkKey { get; private set; }

    public static void SetSdkKey(string key)
    {
        sdkKey = key;
        Debug.Log("AppLovin: SDK key set");
    }

    public static void InitializeSdk() { Debug.Log("AppLovin: SDK initialized, no ads are served"); }
}

public class InApp : MonoBehaviour
{
    public void purchaseProd(int product) { Debug.Log("InApp: purchase of product " + product + " refused: unpaid"); }
}

public static class CrossPlatformInput
{
    private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    private static readonly HashSet<string> buttonsDown = new HashSet<string>();

    public static float GetAxis(string name)
    {
        float value;
        return axes.TryGetValue(name, out value) ? value : 0;
    }

    /// <summary>
    /// True for the one frame after the button is pressed.
    /// </summary>
    public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

    public static void SetAxis(string name, float value) { axes[name] = value; }

    public static void PressButton(string name) { buttonsDown.Add(name); }

    internal static void EndFrame() { buttonsDown.Clear(); }
}
