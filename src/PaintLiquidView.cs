/*
 * Plays a hand-soap step: the content zooms to 0.8 at the center, an animator state plays, and the
 * zoom and move run back. The view then closes and Character.Instance.RubHandFoam is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using DG.Tweening.Core;

public class PaintLiquidView : View<PaintLiquidView>
{
    public Transform content;
    public Animator paintAnimator; 
    private IEnumerator Start()
    {
        base.Start();
        // Auto-kill is off so both finished tweens can be played backwards to restore the start
        // scale and position, then killed by hand.
        Tween scaleTween = content.DOScale(Vector3.one * 0.8f, 0.6f).SetAutoKill(false);
        Tween moveTween = content.DOLocalMove(Vector3.zero, 0.6f).SetAutoKill(false);

        yield return new WaitForSeconds(0.9f);

        paintAnimator.Play("涂洗手液");
        yield return new WaitForSeconds(1.2f);

        scaleTween.PlayBackwards();
        moveTween.PlayBackwards();

        yield return new WaitForSeconds(1f);
        scaleTween.Kill(false);
        moveTween.Kill(false);

        MyCanvas.Main.RemoveCurrentView();
        Character.Instance.RubHandFoam();
    }
}
