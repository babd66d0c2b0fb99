/*
 * Shares one full-screen CanvasGroup cover among holders counted by Add and Sub. The first Add
 * builds it invisible under the given parent or the main canvas, show makes it visible, and the
 * Sub that reaches zero destroys it.
 */
using UnityEngine;

//播放语音时挡住点击的全屏遮罩，Add与Sub成对使用
public class ProtectImage
{
    private static CanvasGroup cover;
    private static int count;

    public static void Add(Transform parent, bool show)
    {
        if (cover == null)
        {
            count = 0;
            cover = new GameObject("ProtectImage").AddComponent<CanvasGroup>();
            cover.transform.SetParent(parent != null ? parent : MyCanvas.Main.transform, false);
            cover.alpha = 0;
        }
        if (show)
            cover.alpha = 1;
        count++;
    }

    public static void Sub()
    {
        count--;
        if (count <= 0 && cover != null)
        {
            GameObject.Destroy(cover.gameObject);
            cover = null;
        }
    }
}
