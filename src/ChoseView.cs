/*
 * Shows a two-option choice. Each option pops in and then pulses forever, and Set fills both
 * options with prefab content and stores a callback for each. A voice prompt starts after four
 * seconds and repeats. Clicking an option runs its callback, stops the prompt and removes the
 * current view from the main canvas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Threading;
using Newtonsoft.Json;
using DG.Tweening.Core;

public class ChoseView : View<ChoseView>
{
    public GameObject option1;
    public GameObject option2;
    private System.Action event1;
    private System.Action event2;
    void Start()
    {
        base.Start();
        option1.transform.localScale = Vector3.zero;
        option2.transform.localScale = Vector3.zero;
        // The punch loop starts only after the 0.5 s grow has finished, so the pulse runs around
        // full size.
        option1.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            option1.transform.DOPunchScale(Vector3.one * 0.1f, 1, 1, 0.8f).SetLoops(-1);
        });
        option2.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            option2.transform.DOPunchScale(Vector3.one * 0.1f, 1, 1, 0.8f).SetLoops(-1);
        });

    }

    public void Set(string go1,System.Action a1, string go2, System.Action a2)
    {
        event1 = a1;
        event2 = a2;
        GameObject go = PrefabManager.New(go1);
        if (go!=null)
        {
            go.transform.SetParent(option1.transform, false);
        }
        go = PrefabManager.New(go2);
        if (go != null)
        {
            go.transform.SetParent(option2.transform,false);
        }
        // The delay runs on this view, so it is dropped if the view's object is destroyed first.
        Timer.DelayToDo(this,()=> {
            this.StartCoroutine("PlaySound");
        }, 4);
    }

    IEnumerator PlaySound()
    {
        SoundManager.Speech(SoundManager.SoundType.xjj35);
        yield return new WaitForSecondsRealtime(5.5f);
        // The coroutine restarts itself after each wait, so the prompt repeats every 5.5 s of
        // unscaled time.
        this.StartCoroutine(PlaySound());
    }

    public void OnClick1()
    {
        // The callback runs before the view is removed, while this view is still current.
        if(event1 !=null)
            event1();
        this.StopCoroutine("PlaySound");
        MyCanvas.Main.RemoveCurrentView();
    }

    public void OnClick2()
    {
        if (event2 != null)
            event2();
        this.StopCoroutine("PlaySound");
        MyCanvas.Main.RemoveCurrentView();
    }
}
