// The host's part of the game's scene, which Unity would play: the canvas with MyCanvas, the SoundManager, the
// GameView prefab's GameControl and Character, and the frame loop. It reads a line at a time from standard input:
// a number plays that many seconds, Escape presses that key, any other word presses that button on the current view.
using System;
using System.Linq;
using UnityEngine;

Resources.PrefabComponents["View/GameView"] = new[] { typeof(GameControl), typeof(Character) };
new GameObject("Canvas").AddComponent<MyCanvas>().transform.localScale = Vector3.one * (1 / 72f);
new GameObject("SoundManager").AddComponent<SoundManager>();
Host.Run(0.04f);
Print();
string line;
while (!Host.Quitted && (line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (float.TryParse(line, out float seconds))
    {
        Host.Run(seconds);
    }
    else if (line == "Escape")
    {
        Host.Press(KeyCode.Escape);
        Host.Run(0.1f);
    }
    else if (line != "")
    {
        Press(line);
        Host.Run(0.1f);
    }
    Print();
}

// a full-screen cover (one with no view on it) takes the tap, as it would in Unity
void Press(string button)
{
    Transform canvas = MyCanvas.Main.transform;
    bool covered = Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild).Any(t => t.GetComponent<BaseView>() == null && t.GetComponent<CanvasGroup>()?.blocksRaycasts == true);
    var method = MyCanvas.Main.CurrentView?.GetType().GetMethod(button, Type.EmptyTypes);
    if (covered)
        Console.WriteLine("a cover takes the tap");
    else if (method == null)
        Console.WriteLine("no button " + button);
    else
        method.Invoke(MyCanvas.Main.CurrentView, null);
}

void Print()
{
    Console.WriteLine($"view: {MyCanvas.Main.CurrentViewName}   history: {string.Join(" < ", MyCanvas.Main.Histroy.Select(info => info.Path))}");
}
