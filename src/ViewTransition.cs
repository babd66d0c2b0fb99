/*
 * Places a new CanvasGroup cover on the main canvas, and each of its two fades takes 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;

//切换界面：全屏遮罩淡入，执行切换，再淡出销毁
public class ViewTransition
{
    public static void Fade(System.Action action)
    {
        GameObject cover = new GameObject("ViewTransition");
        cover.transform.SetParent(MyCanvas.Main.transform, false);
        CanvasGroup cg = cover.AddComponent<CanvasGroup>();
        // DOFade reads its start value when it is called, so alpha must be set first for the fade
        // to run from 0 to 1.
        cg.alpha = 0;
        cg.DOFade(1, 0.3f).OnComplete(() =>
        {
            action();
            cg.DOFade(0, 0.3f).OnComplete(() =>
            {
                GameObject.Destroy(cover);
            });
        });
    }
}
