/*
 * Manages screen navigation: views push themselves onto Views and their ViewInfo onto Histroy when
 * they start, and these methods pop, destroy and rebuild them. A closed view stays on the stack as
 * a destroyed object that Unity compares equal to null, so going back finds null and rebuilds it
 * from its history entry. Awake must run before any view's Awake, which reads Main.
 */
using UnityEngine;
// 管理游戏的所有窗口，控制UI界面的切换
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.IO;
using Newtonsoft.Json;
using DG.Tweening.Core;

public class MyCanvas : MonoBehaviour
{
    public static MyCanvas Main;//保存MyCanvas这个类的实例（Static修饰全类共有变量
    public float ScaleX { get { return transform.lossyScale.x; } }
    public float ScaleY { get { return transform.lossyScale.y; } }
    public static bool isFirst = true;
    //以下代码实现了用户在视图上的退回功能
    public StackList<ViewInfo> Histroy = new StackList<ViewInfo>();
    public StackList<BaseView> Views = new StackList<BaseView>();
    public string debugCurrent;
    public List<string> debugHistroy;

    void Awake()
    {
        Main = this;
        //保持帧数
        Application.targetFrameRate = 60;
        //Allows the app keep running in the background
        Application.runInBackground = true;
        //Prevent screen from sleeping
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameAddSet.Instance.SetUp();
    }

    // Use this for initialization
    void Start()
    {
        IntoView(MainView.Info);
        SoundManager.PlayBGM();
    }
    public string CurrentViewName
    {
        get
        {
            if (Views.Count > 0 && Views.Peek() != null)
                return Views.Peek().name;
            return string.Empty;
        }
    }

    public BaseView CurrentView
    {
        get
        {
            if (Views.Count > 0 && Views.Peek() != null)
                return Views.Peek();
            return null;
        }
    }

    public void RefreshCurrentView()
    {
        // Reads the info before the removal pops it, then recreates the view, whose Start pushes
        // it again.
        ViewInfo urlInfo = Histroy.Peek();
        RemoveCurrentView();
        urlInfo.GetInstance();
        debug();
    }

    public void CloseCurrentView() {
        if (Views.Count > 0 && Views.Peek() != null)
        {
            DestroyImmediate(Views.Peek().gameObject);
        }
        debug();
    }

    public void RemoveCurrentView()
    {
        // Destroys and pops the top view only while it is alive, but pops one history entry
        // whenever Views is not empty.
        if (Views.Count > 0)
        {
            if (Views.Peek() != null)
            { 
                DestroyImmediate(Views.Pop().gameObject);
            }
            Histroy.Pop();
        }
        debug();
    }

    //返回上一页面
    public void ReturnLastView(int step = 1)
    {
        for (int i = 0; i < step; i++)
            RemoveCurrentView();
        // A top entry that IntoView closed earlier is rebuilt here.
        if (Views.Peek() == null)
            RefreshCurrentView();
        debug();
    }

    public void IntoView(ViewInfo info)
    {
        CloseCurrentView();
        info.GetInstance();
        debug();
    }

    //返回主界面
    public void ReturnRoot()
    {
        // Leaves only one screen in history, then rebuilds it fresh.
        while (Histroy.Count > 1)
            RemoveCurrentView();
        RefreshCurrentView();
    }


    public void ReturnTo(ViewInfo info)
    {
        for (int i = 0; i < Histroy.Count; i++)
        {
            // The index of the first match becomes the step count; an info not in the history does
            // nothing.
            if (Histroy[i] == info)
            {
                ReturnLastView(i);
                break;
            }
        }
    }

    public void debug()
    {
        this.StartCoroutine(waitRefresh());
    }

    IEnumerator waitRefresh()
    {
        // Waits a frame so a view created in this call has run Start and pushed itself before the
        // inspector fields are copied.
        yield return 1;
        debugCurrent = CurrentViewName;
        debugHistroy = new List<string>();
        foreach (var item in Histroy)
        {
            debugHistroy.Add(item.Path);
        }
    }
}
