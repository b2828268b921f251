// Stand-in for the ad SDK wrapper: shows and requests no ad, only prints which call was made.
using System;

public static class CrossSquareAdsUtils
{
    public static void ShowAd()
    {
        Console.WriteLine("Ad ShowAd");
    }

    public static void ShowBanner()
    {
        Console.WriteLine("Ad ShowBanner");
    }

    public static void RequestAdmobBanner()
    {
        Console.WriteLine("Ad RequestAdmobBanner");
    }

    public static void RequestAdmobInterstitial()
    {
        Console.WriteLine("Ad RequestAdmobInterstitial");
    }

    public static void RequestUnityAds()
    {
        Console.WriteLine("Ad RequestUnityAds");
    }
}
