using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so every test lives in this one class and they run one at a time.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    static string[] Launch(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
        Run(commands);
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    static string[] Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string command in commands)
        {
            Program.Run(command);
        }
        return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void OpeningTheMenuPlaysMusicCreatesKeysRequestsAdsAndAsksToRateAfterHome()
    {
        string[] output = Launch();
        Assert.Contains("Sound MM", output);
        Assert.Equal(new[] { "Ad RequestAdmobBanner", "Ad RequestAdmobInterstitial", "Ad RequestUnityAds" }, output[^3..]);
        foreach (string key in new[] { "ShouldShowRateUs", "ShouldShowChartboost", "playerCoins", "playerCash" })
        {
            Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0, key);
        }

        PlayerPrefs.SetInt("GP_MM", 1);
        Launch();
        Assert.NotNull(GameObject.Find("RateUs"));
        Assert.False(PlayerPrefs.HasKey("GP_MM"));

        PlayerPrefs.SetInt("ShouldShowRateUs", 1);
        PlayerPrefs.SetInt("GP_MM", 1);
        Launch();
        Assert.Null(GameObject.Find("RateUs"));

        PlayerPrefs.SetInt("GP_LL", 1);
        Launch();
        Assert.NotNull(GameObject.Find("LevelSelection"));
        Assert.False(PlayerPrefs.HasKey("GP_LL"));
    }
}
