// Stand-in for the AdMob ads plug-in: no ad is fetched; it prints what it is asked.
using System;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroid
{
    public static void init(string publisherId) => Console.WriteLine("AdMob: init");

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) => Console.WriteLine("AdMob: banner shown");

    public static void hideBanner(bool hide) => Console.WriteLine(hide ? "AdMob: banner hidden" : "AdMob: banner shown");
}
