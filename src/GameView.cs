/*
 * When the game screen starts it registers through the base Start and, only when the ad state is
 * All, requests a banner.
 */
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using DG.Tweening.Core;

public class GameView : View<GameView>
{
    public RectTransform bubbleContent;
    void Start()
    {
        base.Start();

        switch (GameAddSet.adsState)
        {
            case AdsState.All:
                TJAds.ShowBanner(new TJAds.Param() { place = TJAds.Place.gameview });
                break;
            default:
                break; 
        }
        
    }
}
