// Stand-in for the ad service: no ads are served here. It keeps whether the banner shows and
// prints one line for each other request; RewardedVideo answers false unless a test's own call
// sets videoWatched.
using System;

public class ADManager
{
    public static readonly ADManager Instance = new ADManager();
    public bool bannerShown;
    public bool videoWatched;

    public void ShowBanner() => bannerShown = true;
    public void HideBanner() => bannerShown = false;
    public void DestroyInterstitial() => Console.WriteLine("ads: interstitial dropped");
    public void Paused() => Console.WriteLine("ads: game paused");
    public void Cleared() => Console.WriteLine("ads: level cleared");
    public void RateUS() => Console.WriteLine("ads: rating page opened");
    public bool RewardedVideo() => videoWatched;
}
