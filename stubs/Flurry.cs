// Stand-in for Flurry's Android plug-in, an analytics and ad service: each call logs what it was
// asked.
using UnityEngine;

/// <summary>
/// Calls here only log: no session, event or banner reaches Flurry's service, as the plug-in's
/// calls do.
/// </summary>
public static class FlurryAndroid
{
    public static void enableAppCircle(string app)
    {
        Debug.Log("Flurry enableAppCircle " + app);
    }

    public static void onStartSession(string apiKey)
    {
        Debug.Log("Flurry session started");
    }

    public static void onEndSession()
    {
        Debug.Log("Flurry session ended");
    }

    public static void logEvent(string eventName)
    {
        Debug.Log("Flurry event " + eventName);
    }

    public static void logEvent(string eventName, bool timed)
    {
        Debug.Log("Flurry event " + eventName + (timed ? " (timed)" : ""));
    }

    public static void endTimedEvent(string eventName)
    {
        Debug.Log("Flurry timed event ended " + eventName);
    }

    public static void showBanner(string adSpace, int x, int y)
    {
        Debug.Log("Flurry banner shown " + adSpace + " at " + x + ", " + y);
    }

    public static void destroyBanner()
    {
        Debug.Log("Flurry banner destroyed");
    }
}
