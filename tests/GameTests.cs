/*
 * Plays the scene the way the host program starts it and checks the views, step flags, sounds and
 * ads that follow. Start resets the stub engine, sends the console into log, sets the GameView
 * prefab's extra components, builds the canvas and SoundManager, and runs two frames. StartRound
 * goes on to the soap-or-liquid choice. Tests then step time with Host.Run, where each 0.02 s is
 * one frame, and count sounds through Heard.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// the engine stand-in and the scripts keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene as the host starts it, and hears the sounds on the console.
public class GameTests
{
    readonly StringWriter log = new StringWriter();
    SoundManager sound;

    void Start(params Type[] onGameView)
    {
        Host.Reset();
        // Redirected after Reset and before any object is built, so Awake and Start output, such
        // as the ad setup, lands in this test's own log.
        Console.SetOut(log);
        Resources.PrefabComponents["View/GameView"] = onGameView;
        new GameObject("Canvas").AddComponent<MyCanvas>().transform.localScale = Vector3.one * (1 / 72f);
        sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // SoundManager's speech calls are static, so speech queued by an earlier test is cleared
        // before this one runs.
        SoundManager.ClearSpeech();
        // Two frames at 0.02 s; the first already sends Start and then Update to each behaviour
        // that exists.
        Host.Run(0.04f);
    }

    // StartGame with the GameView prefab's GameControl and Character: the choice opens
    void StartRound()
    {
        Start(typeof(GameControl), typeof(Character));
        MainView.Current.StartGame();
        Host.Run(0.1f);
    }

    /// <summary>
    /// The space after the name keeps xjj1 from matching xjj10 and the like. Because clip is a
    /// regex, tishi0\d counts every numbered hint.
    /// </summary>
    int Heard(string clip) => Regex.Matches(log.ToString(), $"♪ Sound/{clip} ").Count;
    string[] History => MyCanvas.Main.Histroy.Select(info => info.Path).ToArray();
    /// <summary>
    /// Single fails the test unless exactly one source under SoundManager holds the BGM clip.
    /// </summary>
    AudioSource Bgm => sound.GetComponentsInChildren<AudioSource>().Single(a => a.clip?.name == "Sound/BGM");

    static T Add<T>(Transform parent, Vector3 localPosition) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go.AddComponent<T>();
    }

    [Fact]
    public void StartOpensMainViewWithLoopingMusicAndAds()
    {
        Start();
        Assert.NotNull(MainView.Current);
        Assert.Equal(new[] { "View/MainView" }, History);
        Assert.Contains("Ads: SetUp", log.ToString());
        Host.Run(30);
        Assert.Equal(1, Heard("BGM"));
        Assert.True(Bgm.loop && Bgm.isPlaying);
    }

    [Fact]
    public void MainViewShakesSoapHintsEveryFiveSecondsAndQuitsOnEscape()
    {
        Start();
        var view = MainView.Current;
        Assert.Contains("Ads: RemoveBanner", log.ToString());
        Host.Run(0.06f);
        // After three more frames the soap is expected to be turned off zero, so its shake has
        // started.
        Assert.NotEqual(0, view.soap.transform.localRotation.eulerAngles.z);
        // Play time is now 0.1 s. Another 4.9 s reaches 5 s, where the hint hand is expected to be
        // shown; it is hidden again by 6.5 s, and 10.5 s brings the second hint sound.
        Host.Run(4.9f);
        Assert.True(view.hand.activeSelf);
        Host.Run(1.5f);
        Assert.False(view.hand.activeSelf);
        Host.Run(4f);
        Assert.Equal(2, Heard("tishi0\\d"));
        // Input keys are cleared at the end of each frame, so the key is pressed right before the
        // one frame that reads it.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void StartGameReplacesMainViewAndShowsTheBanner()
    {
        Start();
        MainView.Current.StartGame();
        Host.Run(0.1f);
        Assert.Null(MainView.Current);
        Assert.Equal("GameView(Clone)", MyCanvas.Main.CurrentViewName);
        Assert.Equal(new[] { "View/GameView", "View/MainView" }, History);
        Assert.Contains("Ads: ShowBanner gameview", log.ToString());
    }

    [Fact]
    public void HistoryReturnsFadingAndLeavesTheRightViewOnTop()
    {
        Start();
        MainView.Current.StartGame();
        Host.Run(0.1f);
        GameView.Current.ReturnLastView();
        Host.Run(0.2f);
        // The return fades. After 0.2 s the game view still exists; by 1.2 s it is gone and only
        // MainView's object is left under the canvas.
        Assert.NotNull(GameView.Current);
        Host.Run(1f);
        Assert.Equal("MainView(Clone)", MyCanvas.Main.CurrentViewName);
        Assert.Equal(new[] { "View/MainView" }, History);
        Assert.Equal(1, MyCanvas.Main.transform.childCount);

        MainView.Current.StartGame();
        Host.Run(0.1f);
        ChoseView.GetInstance();
        Host.Run(0.1f);
        MyCanvas.Main.ReturnTo(GameView.Info);
        Host.Run(0.1f);
        Assert.Null(ChoseView.Current);
        Assert.Equal(new[] { "View/GameView", "View/MainView" }, History);
        var game = GameView.Current;
        MyCanvas.Main.RefreshCurrentView();
        Host.Run(0.1f);
        // RefreshCurrentView is expected to build a new GameView instance while the history stays
        // the same.
        Assert.NotSame(game, GameView.Current);
        Assert.Same(GameView.Current, MyCanvas.Main.CurrentView);
        Assert.Equal(new[] { "View/GameView", "View/MainView" }, History);
        MyCanvas.Main.ReturnRoot();
        Host.Run(0.1f);
        Assert.Same(MainView.Current, MyCanvas.Main.CurrentView);
        Assert.Equal(new[] { "View/MainView" }, History);
    }

    [Fact]
    public void SpeechesPlayInTurnUnderTheCoverAndVolumeFollowsSettings()
    {
        Start();
        MyCanvas.Main.RemoveCurrentView();
        Func<bool> covered = () => Enumerable.Range(0, MyCanvas.Main.transform.childCount).Any(i => MyCanvas.Main.transform.GetChild(i).name == "ProtectImage");
        SoundManager.Speech(SoundManager.SoundType.xjj1);
        SoundManager.Speech(SoundManager.SoundType.xjj2);
        // Stub clips last 2 s. At about 1 s only xjj1 has played; xjj2 follows at about 2 s, and
        // both are done near 4 s. So the cover stays up at 3 s and is gone by 4.5 s.
        Host.Run(1);
        Assert.Equal((1, 0), (Heard("xjj1"), Heard("xjj2")));
        Assert.True(covered());
        Host.Run(2);
        Assert.Equal(1, Heard("xjj2"));
        Assert.True(covered());
        Host.Run(1.5f);
        Assert.False(covered());

        // speeches cleared before they play release the cover; the next speech is covered again until it ends
        SoundManager.Speech(SoundManager.SoundType.xjj1);
        SoundManager.Speech(SoundManager.SoundType.xjj2);
        SoundManager.ClearSpeech();
        SoundManager.Speech(SoundManager.SoundType.xjj3);
        Host.Run(1);
        Assert.True(covered());
        Host.Run(1.5f);
        Assert.False(covered());
        // xjj2 was heard only once in all, from the first pair, so the xjj2 that was cleared never
        // played.
        Assert.Equal((1, 1, 1), (Heard("xjj1"), Heard("xjj2"), Heard("xjj3")));

        SoundManager.SoundValue = 15;
        Assert.Equal(10, SoundManager.SoundValue);
        SoundManager.SoundValue = -3;
        Assert.Equal(0, SoundManager.SoundValue);
        Assert.Equal(0, Bgm.volume);
        SoundManager.SoundValue = 5;
        Assert.Equal(0.4f, Bgm.volume, 3);
        // Sound and music switch separately. SoundState off silences effects only, MusicState off
        // zeroes the BGM volume, and turning it back on restores the volume set from SoundValue.
        SoundManager.SoundState = false;
        Assert.Equal(0.4f, Bgm.volume, 3);
        SoundManager.Play(SoundManager.SoundType.button);
        Assert.Equal(0, Heard("button"));
        SoundManager.MusicState = false;
        Assert.Equal(0, Bgm.volume);
        SoundManager.SoundState = true;
        SoundManager.Play(SoundManager.SoundType.button);
        Assert.Equal(1, Heard("button"));
        SoundManager.MusicState = true;
        Assert.Equal(0.4f, Bgm.volume, 3);
    }

    [Fact]
    public void DelayToDoRunsAfterTheDelayOnTheBehaviourGivenOrItsOwn()
    {
        Start();
        var done = new int[3];
        Timer.DelayToDo(MainView.Current, () => done[0]++, 1);
        Timer.DelayToDo(MyCanvas.Main, () => done[1]++, 1);
        Timer.DelayToDo(null, () => done[2]++, 1);
        Host.Run(0.5f);
        Assert.Equal(new[] { 0, 0, 0 }, done);
        // Starting the game destroys MainView, and a coroutine ends with its object, so only the
        // delay placed on MainView never fires. The one given null is expected to run on a
        // behaviour that lives on.
        MainView.Current.StartGame();
        Host.Run(1);
        Assert.Equal(new[] { 0, 1, 1 }, done);
    }

    [Fact]
    public void ChoiceOptionsPopInPulseSpeakAndRunTheirAction()
    {
        StartRound();
        var chose = ChoseView.Current;
        Assert.Equal("xiangzao(Clone)", chose.option1.transform.GetChild(0).name);
        Host.Run(0.2f);
        Assert.InRange(chose.option1.transform.localScale.x, 0.01f, 0.99f);
        float most = 0;
        // Fifty frames are one second of play; the largest scale seen shows the option pulsing
        // above full size.
        for (int i = 0; i < 50; i++)
        {
            Host.Frame();
            most = Math.Max(most, chose.option2.transform.localScale.x);
        }
        Assert.True(most > 1.01f);
        // The xjj35 prompt is expected by about 4 s and again 6 s later.
        Host.Run(4);
        Assert.Equal(1, Heard("xjj35"));
        Host.Run(6);
        Assert.Equal(2, Heard("xjj35"));
        chose.OnClick1();
        Host.Run(0.1f);
        Assert.Equal(1, GameControl.Instance.FlowChart[0]);
        Assert.Null(ChoseView.Current);
        Assert.Equal(new[] { "View/GameView", "View/MainView" }, History);

        // an empty prefab name: no picture and no error
        ChoseView.GetInstance().Set("", null, "", null);
        Host.Run(0.1f);
        Assert.Equal(0, ChoseView.Current.option1.transform.childCount);
        ChoseView.Current.OnClick2();
        Assert.Null(ChoseView.Current);
    }

    [Fact]
    public void PaintingHandLiquidZoomsAnimatesAndLeavesFoam()
    {
        StartRound();
        ChoseView.Current.OnClick2();
        Host.Run(0.1f);
        var paint = PaintLiquidView.Current;
        Assert.Equal(1, GameControl.Instance.FlowChart[1]);
        Assert.Null(ChoseView.Current);
        // At 0.8 s into the view the content has zoomed to 0.8. At 2.9 s it is at full size and
        // the painting animation has started. Step 2 is flagged only when the view closes, 0.5 s
        // later.
        Host.Run(0.7f);
        Assert.Equal(0.8f, paint.content.localScale.x, 3);
        Host.Run(2.1f);
        Assert.Contains("▶ 涂洗手液", log.ToString());
        Assert.Equal(1f, paint.content.localScale.x, 3);
        Assert.Equal(0, GameControl.Instance.FlowChart[2]);
        Host.Run(0.5f);
        Assert.Null(PaintLiquidView.Current);
        Assert.Equal(new[] { "View/GameView", "View/MainView" }, History);
        Assert.Equal(1, GameControl.Instance.FlowChart[2]);
        // The stub fills the hands array with six blank children, and each is expected to carry
        // exactly one Foam.
        Assert.All(Character.Instance.hands, hand => Assert.Single(hand.GetComponentsInChildren<Foam>()));
    }

    [Fact]
    public void SoapFoamsHandsOnceClearsDripsUntilTheTowelAndGlidesBack()
    {
        StartRound();
        ChoseView.Current.OnClick1();
        Host.Run(0.1f);
        var hand = Character.Instance.hands[0];
        // Enlarges the hand's box so the drag points below fall on it.
        hand.size = new Vector2(300, 300);
        var shelf = new GameObject("shelf").transform;
        shelf.SetParent(GameView.Current.transform, false);
        shelf.localPosition = new Vector3(400, -200);
        var soap = Add<Soap>(shelf, new Vector3(10, 20));
        soap.dragItem = soap.gameObject;
        // One frame so the new Soap's Start runs before the drag, since Start is only sent inside
        // frames.
        Host.Frame();
        soap.OnBeginDrag(null);
        Input.mousePosition = new Vector3(700, 360);
        for (int i = 0; i < 30; i++)
            soap.OnDrag(null);
        // Thirty drags over the hand still give a single Foam and set step 3.
        Assert.Single(hand.GetComponentsInChildren<Foam>());
        Assert.Equal(1, GameControl.Instance.FlowChart[3]);

        var drip = Add<Drip>(hand.transform, new Vector3(-60, 0));
        Input.mousePosition = new Vector3(580, 360);
        soap.OnDrag(null);
        Assert.Equal(Vector3.zero, drip.transform.localScale);
        // With the towel step flagged, the soap is expected to leave the next drip unwiped.
        GameControl.Instance.FlowChart[5] = 1;
        drip = Add<Drip>(hand.transform, new Vector3(0, 60));
        Input.mousePosition = new Vector3(640, 420);
        soap.OnDrag(null);
        Assert.Equal(Vector3.one, drip.transform.localScale);

        soap.OnEndDrag(null);
        // After release the soap is expected to glide back within 2 s to its shelf and its
        // starting local position.
        Host.Run(2);
        Assert.Same(shelf, soap.transform.parent);
        Assert.Equal(new Vector3(10, 20), soap.transform.localPosition);
    }

    [Fact]
    public void TowelWipesDripsAndOpensSettlementMarkingWhetherAnyIsLeft()
    {
        StartRound();
        ChoseView.Current.OnClick1();
        Host.Run(0.1f);
        var hand = Character.Instance.hands[0].transform;
        var near = Add<Drip>(hand, Vector3.zero);
        var far = Add<Drip>(hand, new Vector3(200, 0));
        var towel = Add<Towel>(GameView.Current.transform, new Vector3(500, -300));
        Host.Frame();
        Action<float> wipe = x =>
        {
            towel.OnBeginDrag(null);
            Input.mousePosition = new Vector3(x, 360);
            towel.OnDrag(null);
            towel.OnEndDrag(null);
            Host.Run(2);
        };
        // Released at x 640, the towel wipes only the drip at the hand's origin; the one 200 units
        // to the side stays. So step 4 stays 0 and settlement shows item 4_0.
        wipe(640);
        Assert.Equal(Vector3.zero, near.transform.localScale);
        Assert.Equal(Vector3.one, far.transform.localScale);
        Assert.Equal(new Vector3(500, -300), towel.transform.localPosition);
        Assert.Equal(1, GameControl.Instance.FlowChart[5]);
        Assert.Equal(0, GameControl.Instance.FlowChart[4]);
        Assert.Equal("4_0(Clone)", SettlementView.Current.settlementItems[4].transform.GetChild(0).name);
        SettlementView.Current.ReturnLastView();
        Host.Run(1);
        // Wiping again at x 840 reaches the far drip and turns step 4 to 1, while the history
        // keeps a single settlement entry.
        wipe(840);
        Assert.Equal(1, GameControl.Instance.FlowChart[4]);
        Assert.Equal(new[] { "View/SettlementView", "View/GameView", "View/MainView" }, History);
    }

    [Fact]
    public void SettlementShowsEachStepOptionsAndReturnsHomeAfterFiveSeconds()
    {
        StartRound();
        ChoseView.Current.OnClick1();
        Host.Run(0.1f);
        SettlementView.GetInstance();
        Host.Run(0.1f);
        var view = SettlementView.Current;
        // Item names pair the step index with its flag: soap was picked, so 0_1, and liquid was
        // not, so 1_0.
        Assert.Equal("0_1(Clone)", view.settlementItems[0].transform.GetChild(0).name);
        Assert.Equal("1_0(Clone)", view.settlementItems[1].transform.GetChild(0).name);
        Assert.Equal(0, view.settlementItems[5].transform.localScale.x);
        Assert.False(GameControl.Instance.hand2.activeSelf);
        Host.Run(1.5f);
        Assert.All(view.settlementItems, item => Assert.Equal(1, item.transform.localScale.x, 3));
        Assert.Equal(1, Heard("xishou02"));
        Assert.Contains("Ads: ShowNormal", log.ToString());

        view.SetOption("Option/xishouye");
        Host.Run(0.5f);
        Assert.True(view.optionCG.gameObject.activeSelf);
        Assert.Equal((1f, 1f), (view.optionCG.alpha, view.optionCG.transform.localScale.x));
        Assert.Equal(1, view.optionParent.childCount);
        view.CloseOption();
        Host.Run(0.6f);
        Assert.False(view.optionCG.gameObject.activeSelf || view.optionGO.activeSelf);
        Assert.Equal(0, view.optionParent.childCount);
        view.SetOption();
        Host.Run(0.6f);
        Assert.True(view.optionCG.gameObject.activeSelf && view.optionGO.activeSelf);

        // The settlement opened about 3.3 s ago, so this tap is expected to be ignored; the tap at
        // about 5.4 s returns to MainView.
        view.PointDownBg();
        Host.Run(0.1f);
        Assert.Same(view, MyCanvas.Main.CurrentView);
        Host.Run(2);
        view.PointDownBg();
        Host.Run(0.1f);
        Assert.Same(MainView.Current, MyCanvas.Main.CurrentView);
        Assert.Equal(new[] { "View/MainView" }, History);
    }
}
