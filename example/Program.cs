// The host's part, which Unity would do: it builds the scene, runs the frames and hands each typed
// line, "OBJECT MESSAGE", to that object's scripts as a button press, then prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;

Scene.Build();
Host.Run(0.5f);
PrintScreen();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    GameObject target = words.Length == 2 ? GameObject.Find(words[0]) : null;
    if (target == null)
        Console.WriteLine("No active object is named " + words.FirstOrDefault() + "; type OBJECT MESSAGE");
    else
    {
        target.SendMessage(words[1]);
        Host.Run(1.5f);
    }
    PrintScreen();
}

static void PrintScreen()
{
    var shown = GameObject.FindObjectsOfType<GameObject>().Select(o => o.name + (o.GetComponent<TextMesh>() is TextMesh t ? " \"" + t.text + "\"" : ""));
    Console.WriteLine("Screen: " + string.Join(", ", shown) + " | camera " + GameObject.Find("tk2dCamera")?.transform.position
        + " | banner " + (AdMobBanner.showing ? "shown" : "hidden") + " | level " + Application.loadedLevelName);
}
