/*
 * Generic screen base: each T has its own statics, so View<MainView> loads from View/MainView.
 * Awake records Current and parents under the canvas, Start registers on MyCanvas's stacks, and
 * destroying clears Current.
 */
using UnityEngine;
using System.IO;
using System;

public class View<T> : BaseView where T : class
{
    protected static string Path = "View/" + typeof(T).Name;
    public static T Current = null;
    public static ViewInfo Info = new ViewInfo(Path, Create);

    protected void OnDestroy()
    {
        Current = null;
    }

    protected new void Awake()
    {
        base.Awake();
        Current = GetComponent<T>();
        transform.SetParent(MyCanvas.Main.transform, false);
    }

    protected void Start()
    {
        MyCanvas.Main.Histroy.Push(Info);
        MyCanvas.Main.Views.Push(this);
    }

    public static T GetInstance()
    {
        Create();
        return Current;
    }

    protected static void Create() {
        PrefabManager.New(Path);
    }
}
