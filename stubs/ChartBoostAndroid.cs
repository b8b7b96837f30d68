// Stand-in for the ChartBoost interstitial ads plug-in: no ad is fetched; it prints what it is asked.
using System;

public static class ChartBoostAndroid
{
    public static void init(string appId, string appSignature) => Console.WriteLine("ChartBoost: init");
    public static void cacheInterstitial(string location) => Console.WriteLine("ChartBoost: interstitial cached " + location);
    public static void showInterstitial(string location) => Console.WriteLine("ChartBoost: interstitial shown " + location);
}
