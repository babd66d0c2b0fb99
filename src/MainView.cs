/*
 * Title screen: on start it registers itself, removes the banner when the ad state is All, and
 * runs two endless coroutines, one wobbling the soap and one cycling spoken prompts with a
 * pointing hand; Escape quits and StartGame opens the game screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Newtonsoft.Json;
using DG.Tweening.Core;

public class MainView : View<MainView>
{
    public GameObject soap,hand,health;
    void Start()
    {
        base.Start();
        this.StartCoroutine(tishi());
        this.StartCoroutine(doshake());

        switch (GameAddSet.adsState)
        {
            case AdsState.All:
                TJAds.RemoveBanner();
                break;
            default:
                break;
        }
    }

    IEnumerator ShowHealth()
    {
        health.SetActive(true);
        yield return new WaitForSecondsRealtime(2.5f);
        MyCanvas.isFirst =false;
        health.SetActive(false);
    }
    /// <summary>
    /// Damped wobble: the angle is sin(10πt)·10·(1−t) degrees over one second, five swings
    /// shrinking from 10° to 0; at t=0.05 it is 9.5°, then it pauses one second.
    /// </summary>
    IEnumerator doshake()
    {
        while (true)
        {
            float t = 0;
            float mt = 1f;
            while (t < mt)
            {
                yield return 1;
                t += Time.deltaTime;
                soap.transform.localRotation = Quaternion.Euler(0,0,Mathf.Sin(Mathf.PI * t * 10) * 10f*((mt-t)/mt));
            }
            yield return new WaitForSeconds(1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }

    public void StartGame()
    {
        MyCanvas.Main.IntoView(GameView.Info);
    }

    IEnumerator tishi()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            // Integer Range excludes 4, so each of the four prompts has an equal chance.
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    SoundManager.Speech(SoundManager.SoundType.tishi01);
                    break;
                case 1:
                    SoundManager.Speech(SoundManager.SoundType.tishi02);
                    break;
                case 2:
                    SoundManager.Speech(SoundManager.SoundType.tishi04);
                    break;
                case 3:
                    SoundManager.Speech(SoundManager.SoundType.tishi03);
                    break;
            }
            // Each cycle lasts five seconds: three for the speech, then the hand shows for two
            // while this coroutine also waits two.
            yield return new WaitForSecondsRealtime(3);
            this.StartCoroutine(HandAnimation());
            yield return new WaitForSeconds(2);
        }
    }

    IEnumerator HandAnimation()
    {
        hand.SetActive(true);
        yield return new WaitForSecondsRealtime(2);
        hand.SetActive(false);
    }
}
