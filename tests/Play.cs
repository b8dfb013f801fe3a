using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh phone (nothing saved, ads ready, signed in) and plays the example's
/// scenes through its commands.
/// </summary>
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Menu.score = Menu.lives = 0;
        Time.timeScale = 1;
        Advertisement.ready = true;
        Social.signedIn = true;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Console.SetOut(output);
    }

    /// <summary>Returns what was printed while the commands ran.</summary>
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Game.Run(command);
        return output.ToString();
    }

    /// <summary>Loads the level and waits out its countdown.</summary>
    protected void StartLevel(int level)
    {
        Run("load 3 " + level, "wait 3.2");
    }

    protected string Perfect(int times = 1) => Repeat(times, "hit basket_trigg0", "hit basket_trigg");

    protected string Miss(int times = 1) => Repeat(times, "hit losing_trigg");

    string Repeat(int times, params string[] commands)
    {
        string printed = "";
        for (int i = 0; i < times; i++)
            printed += Run(commands);
        return printed;
    }

    protected static GameObject Obj(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) where T : class => Obj(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static int Count(string text, string part) => text.Split(part).Length - 1;
    protected static Basket[] Baskets() => Engine.All<Basket>().OrderByDescending(b => b.transform.position.y).ToArray();
}
