// Stand-in for the ad service (not rebuilt): there is no ad network here, so an ad request is only printed.
using System;

public class AdManager
{
    public static AdManager Instance { get; } = new AdManager();

    /// <summary>Raised by a rewarded ad's result; nothing raises it here.</summary>
#pragma warning disable CS0067
    public event Action<bool> RewardAction;
#pragma warning restore CS0067

    public void ShowAD() => Console.WriteLine("AdManager: an interstitial ad was asked for");
}
