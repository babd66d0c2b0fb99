// Stand-in for the publisher's ad SDK, not the SDK: it shows no ads and writes on the console what it is asked.
using UnityEngine;

public enum AdsState
{
    None,
    All
}

public class GameAddSet
{
    public static GameAddSet Instance = new GameAddSet();
    public static AdsState adsState = AdsState.None;

    public void SetUp()
    {
        adsState = AdsState.All;
        Debug.Log("Ads: SetUp");
    }
}

public static class TJAds
{
    public enum Place
    {
        gameview
    }

    public class Param
    {
        public Place place;
    }

    public static void ShowBanner(Param param) => Debug.Log("Ads: ShowBanner " + param.place);
    public static void RemoveBanner() => Debug.Log("Ads: RemoveBanner");
    public static bool NormalReady() => GameAddSet.adsState == AdsState.All;
    public static void ShowNormal() => Debug.Log("Ads: ShowNormal");
}

public static class TJApp
{
    public static void Quit()
    {
        Debug.Log("TJApp: Quit");
        Application.Quit();
    }
}
