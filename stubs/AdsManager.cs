// Stand-in for the ad service: it shows no ad, it only says that one was asked for.
using System;

public static class AdsManager
{
    public static void ShowAdmobInterstitial() => Console.WriteLine("ad: interstitial asked for");
}
