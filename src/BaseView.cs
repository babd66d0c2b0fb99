/*
 * Base for UI screens: Awake adds a CanvasGroup that Show and Hide use to switch visibility and
 * input while the object stays active, and navigation goes through MyCanvas.Main.
 */
using UnityEngine;
using System;

public class BaseView : MonoBehaviour
{
    private CanvasGroup CG;

    protected void Awake()
    {
        CG = gameObject.AddComponent<CanvasGroup>();
    }

    public virtual void ReturnLastView()
    {
        ViewTransition.Fade(() => { MyCanvas.Main.ReturnLastView(); });
    }

    public virtual void Remove()
    {
        MyCanvas.Main.RemoveCurrentView();
    }

    public virtual void Show()
    {
        CG.alpha = 1;
        CG.blocksRaycasts = true;
    }

    public virtual void Hide()
    {
        CG.alpha = 0;
        CG.blocksRaycasts = false;
    }
}
