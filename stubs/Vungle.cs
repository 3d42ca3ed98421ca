// Stand-in for the Vungle ads SDK: no network and no ad is shown. Callbacks come on a later frame,
// never inside the call. A load reports a playable ad one second later, unless the host has set
// the ads offline; then init never completes and a load reports no ad. A played ad is a completed
// view.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public static class Vungle
{
    static bool available;

    public static event Action<string, bool> adPlayableEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onLogEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId)
    {
        if (!Host.AdsOffline)
        {
            Host.After(0, null, () => onInitializeEvent?.Invoke());
        }
    }

    public static void loadAd(string placementId)
    {
        Host.After(1, null, () =>
        {
            available = !Host.AdsOffline;
            adPlayableEvent?.Invoke(placementId, available);
        });
    }

    public static bool isAdvertAvailable(string placementId) => available;

    public static void playAd(string placementId)
    {
        available = false;
        Host.After(0, null, () =>
        {
            onAdStartedEvent?.Invoke(placementId);
            onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
        });
    }

    internal static void Reset()
    {
        available = false;
        adPlayableEvent = null;
        onAdStartedEvent = null;
        onAdFinishedEvent = null;
        onLogEvent = null;
        onInitializeEvent = null;
    }
}
