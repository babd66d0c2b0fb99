/*
 * Runs an action after a delay in seconds, either on a caller's behaviour or on a shared Timer
 * object created on first use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour
{
    private static Timer Instance = null;
    static IEnumerator delayToDo(System.Action todo, float t)
    {
        if (t > 0) yield return new WaitForSeconds(t);
        if (todo != null)
        {
            todo();
        }
    }

    public static void DelayToDo(System.Action todo, float t = 0)
    {
        if (Instance == null)
        {
            Instance = new GameObject("Timer").AddComponent<Timer>();
        }
        Instance.StartCoroutine(delayToDo(todo, t));
    }

    public static void DelayToDo(MonoBehaviour mb, System.Action todo, float t = 0)
    {
        if (mb != null)
        {
            mb.StartCoroutine(delayToDo(todo, t));
        }
        else
        {
            DelayToDo(todo, t);
        }
    }
}
