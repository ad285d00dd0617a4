using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One game as the example starts it: fresh statics, the example's scenes, output captured.
public class Game : IDisposable
{
    readonly TextWriter _console = Console.Out;
    public readonly StringWriter Output = new StringWriter();

    // Feeds default to a missing file, so no test reaches the network.
    public Game(string ads = "file:///nonexistent/feed.json", string backscreen = "file:///nonexistent/feed.json", string prefs = null)
    {
        Host.Reset();
        LoadingScript.LevelName = "Garage";
        GameTools.paused = GameTools.garage = false;
        PlayerCar.winCount = 0;
        Console.SetOut(Output);
        if (prefs != null) Host.PrefsFile(prefs);
        Scenes.Register(ads, backscreen);
        Host.Start("Start");
    }

    // Typed lines, exactly as the example takes them.
    public Game Do(params string[] lines)
    {
        foreach (string line in lines) Program.Command(line);
        return this;
    }

    public GameObject Find(string name) { return Host.Find(name); }
    public T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
    public string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }
    public bool Active(string name) { return Find(name).activeInHierarchy; }

    public Game ToGarage() { return Do("wait 3.5"); }

    public Game ToCity() { return ToGarage().Do("click GarageButtons Click Play", "click GarageButtons Click Start", "wait 5.5"); }

    // From the City's first-run control choice to a running race, first-time windows passed.
    public Game StartRace(int control = 1)
    {
        string tutorial = control == 1 ? "TouchTutorial" : "TiltTutorial";
        return Do("click RaceManager SelectControl " + control, "click selectControl SetActive false", "wait 3",
            "click RaceManager HideIntro", "click GamePlayButtons Click " + tutorial, "click " + char.ToLower(tutorial[0]) + tutorial.Substring(1) + " SetActive false",
            "click RaceManager StartTheGame", "wait 1.5", "click RaceManager SetFirstLevelStart", "wait 0.1");
    }

    public Game ToRace(int control = 1) { return ToCity().StartRace(control); }

    public void Dispose()
    {
        Console.SetOut(_console);
        Assert.Empty(Host.Errors);
    }
}
