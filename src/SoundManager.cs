/*
 * Static audio service: Awake loads one clip per SoundType from Resources/Sound by enum name and
 * creates the effect and speech sources, so it must run before any static call. Effects play at
 * once, speech is queued and played one clip at a time by a coroutine, and background music loops
 * on a third source added on demand. Volume and on/off flags persist in PlayerPrefs, and each
 * setter reapplies the music volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SoundManager : MonoBehaviour
{

    private static SoundManager Instance = null;
    public enum SoundType { button, dianxuan01,paopao,qingzhu01,tishi01,tishi02,tishi03,tishi04,tishi09,xiangzao01,xiangzao02,xishou01,xishou02,xishouye,xizao01,xjj1,xjj2,xjj3,xjj4,xjj5,xjj6,xjj7,xjj8,xjj9,xjj10,xjj11,xjj12,xjj13,xjj14,xjj15,xjj16,xjj17,xjj18,xjj19,xjj20,xjj21,xjj22,xjj23,xjj24,xjj25,xjj26,xjj27,xjj28,xjj29,xjj30,xjj31,xjj32,xjj33,xjj34,xjj35,BGM,all }

    private static Dictionary<SoundType, AudioClip> Sounds = new Dictionary<SoundType, AudioClip>();
    private static AudioSource AS = null;
    private static AudioSource SpeechAS = null;
    private static Queue<SpeechInfo> SpeechQueue = new Queue<SpeechInfo>();
    private static AudioSource BGMAS = null;


    void Awake()
    {
        Instance = this;
        AS = this.gameObject.AddComponent<AudioSource>();
        SpeechAS = this.gameObject.AddComponent<AudioSource>();

        // all serves as the count, so every value before it gets an entry; a missing resource is
        // stored as null.
        for (int i = 0; i < (int)SoundType.all; i++)
        {
            Sounds[(SoundType)i] = Resources.Load<AudioClip>("Sound/" + ((SoundType)i).ToString());
        }
    }

    void Start()
    {
        this.StartCoroutine(waitSpeechEnd());
    }

    //音效
    public static int SoundValue
    {
        get
        {
            // Stored range is 0 to 10 with default 10; playback uses a tenth of it, so 7 gives
            // volume 0.7.
            return PlayerPrefs.GetInt("SoundValue", 10);
        }
        set
        {
            PlayerPrefs.SetInt("SoundValue", Mathf.Clamp(value, 0, 10));
            CheckBGM();
        }
    }
    public static bool SoundState
    {
        get
        {
            if (PlayerPrefs.GetInt("SoundState", 1) > 0)
                return true;
            return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("SoundState", 1);
            }
            else
            {
                PlayerPrefs.SetInt("SoundState", 0);
            }
            CheckBGM();
        }
    }
    public static bool MusicState
    {
        get
        {
            if (PlayerPrefs.GetInt("MusicState", 1) > 0)
                return true;
            return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("MusicState", 1);
            }
            else
            {
                PlayerPrefs.SetInt("MusicState", 0);
            }
            CheckBGM();
        }
    }

    public static void Play(SoundType st, float pitch = 1)
    {
        if (SoundState && SoundValue > 0)
        { 
            AS.volume = SoundValue / 10f;
            AS.pitch = pitch;
            AS.PlayOneShot(Sounds[st]);
        }
    }

    static IEnumerator waitPlayEnd(float t)
    {
        yield return new WaitForSeconds(t);
        ProtectImage.Sub();
    }

    public static void Speech(SoundType st, float pitch = 1)
    {
        // Each queued speech takes one ProtectImage.Add here and is matched by one Sub when it
        // finishes or is cleared.
        SpeechInfo speechInfo = new SpeechInfo(Sounds[st]);
        speechInfo.pitch = pitch;
        SpeechQueue.Enqueue(speechInfo);
        ProtectImage.Add(null, false);
    }

    static IEnumerator waitSpeechEnd()
    {
        while (true)
        {
            // A stopped source that still holds a clip means a speech just ended, so its Add is
            // released before the next clip starts; clearing the clip when idle prevents a second
            // release.
            if (!SpeechAS.isPlaying)
            {
                if (SpeechAS.clip != null)
                {
                    ProtectImage.Sub();
                }
                if (SpeechQueue.Count > 0)
                {
                    SpeechInfo info = SpeechQueue.Dequeue();
                    SpeechAS.clip = info.audioClip;
                    SpeechAS.pitch = info.pitch;
                    SpeechAS.Play();
                }
                else
                {
                    SpeechAS.clip = null;
                }
            }
            // Checks once per frame, so consecutive queued clips are at least one frame apart.
            yield return 1;
        }
    }

    public static void ClearSpeech()
    {
        // Releases one count per still-queued speech; the one playing is released by the coroutine
        // after Stop leaves its clip set.
        for (int i = 0; i < SpeechQueue.Count; i++)
            ProtectImage.Sub();
        SpeechQueue.Clear();
        SpeechAS.Stop();
    }

    //BGM
    public static void PlayBGM()
    {
        if (BGMAS == null)
        {
            BGMAS = Instance.gameObject.AddComponent<AudioSource>();
            BGMAS.clip = Sounds[SoundType.BGM];
            BGMAS.loop = true;
            BGMAS.Play();
            CheckBGM();
        }
    }

    public static void CloseBGM()
    {
        DestroyImmediate(BGMAS);
        BGMAS = null;
    }

    public static void CheckBGM()
    {
        if (BGMAS != null)
        {
            if (MusicState && SoundValue>0)
            {
                // Music sits at 80% of effect volume: SoundValue 7 gives 0.56.
                BGMAS.volume = SoundValue / 10f * 0.8f;
            }
            else
            {
                BGMAS.volume = 0;
            }
        }
    }
}

class SpeechInfo
{
    public AudioClip audioClip;
    public float pitch = 1;
    public SpeechInfo(AudioClip ac)
    {
        audioClip = ac;
    }
}
