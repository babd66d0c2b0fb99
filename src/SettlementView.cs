/*
 * Result screen: on start it fills one item per FlowChart entry, pops them in one by one, hides
 * the hand, plays a prompt and shows an interstitial ad when the state is All and one is ready. A
 * background tap returns to the root screen, and an option panel opens with either a prefab loaded
 * by name or the fixed optionGO, then closes with a shrink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using DG.Tweening.Core;
using UnityEngine.EventSystems;

public class SettlementView : View<SettlementView>, IPointerDownHandler
{
    public SettlementItem[] settlementItems;
    public CanvasGroup optionCG;
    public Transform optionParent;
    public GameObject optionGO;
    private GameObject go;
    private float showTime = 0;
    // Use this for initialization
    void Start()
    {
        base.Start();
        // settlementItems needs at least as many entries as FlowChart; items start at zero scale
        // so duangShow can grow them.
        for (int i = 0; i < GameControl.Instance.FlowChart.Length; i++)
        {
            settlementItems[i].Set(GameControl.Instance.FlowChart[i], i);
            settlementItems[i].transform.localScale = Vector3.zero;
        }

        this.StartCoroutine(duangShow());
        GameControl.Instance.hand2.SetActive(false);
        SoundManager.Speech(SoundManager.SoundType.xishou02);

        switch (GameAddSet.adsState)
        {
            case AdsState.All:
                if (TJAds.NormalReady())
                {
                    TJAds.ShowNormal();
                }
                break;
            default:
                break;
        }
    }

    IEnumerator duangShow()
    {
        for (int i = 0; i < GameControl.Instance.FlowChart.Length; i++)
        {
            // Each item grows over 0.5 s, starting 0.1 s apart, so with six entries the last one
            // starts at 0.5 s.
            settlementItems[i].transform.DOScale(Vector3.one, 0.5f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void FixedUpdate()
    {
        // Counts scaled fixed-step time since the screen started, used to ignore early background
        // taps.
        showTime += Time.fixedDeltaTime;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
 
    }

    //点击背景回到主页面
    public void PointDownBg()
    {
        // Taps in the first five seconds are ignored.
        if (showTime > 5)
            MyCanvas.Main.ReturnRoot();
    }

    public void SetOption(string name)
    {
        // Stops earlier tweens on the CanvasGroup so a quick reopen does not run against a fade
        // still in progress.
        optionCG.DOKill();
        optionCG.alpha = 0;
        optionCG.gameObject.SetActive(true);
        optionCG.gameObject.transform.localScale = Vector3.zero;
        optionCG.gameObject.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        optionCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        go =PrefabManager.New(name);
        go.transform.SetParent(optionParent, false);
    }

    public void SetOption()
    {
        optionCG.DOKill();
        optionCG.alpha = 0;
        optionCG.gameObject.SetActive(true);
        optionCG.gameObject.transform.localScale = Vector3.zero;
        optionCG.gameObject.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        optionCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        optionGO.SetActive(true);
    }

    public void CloseOption()
    {
        optionCG.DOKill();
        optionCG.alpha = 1;
        optionCG.gameObject.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear);
        optionCG.DOFade(1, 0.5f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(()=> {
            if(go!=null)
            Destroy(go);
            optionCG.gameObject.SetActive(false);
            optionGO.SetActive(false);
        });
    }
}
