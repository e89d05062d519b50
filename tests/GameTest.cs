using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from scene 0 with an empty save, through the example's scenes, and
/// drives it with the example's commands. A script's exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "bottle-game-tests", "prefs.json"));
        Environment.SetEnvironmentVariable("WWW_ROOT", null);
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        TestStore.ApprovePurchases(false);
        TestStore.SetPrice(0);
        Player.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Host.Errors);
    }

    protected static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Run(command);
        }
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string Text(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    protected static string SpriteOf(string name)
    {
        return Find(name).GetComponent<Image>().sprite.name;
    }

    protected static int Coins
    {
        get { return PlayerPrefsData.GetCoins(); }
    }

    /// <summary>Splash, then Play: the game scene once the fade and the splash ad are done.</summary>
    protected static void Play()
    {
        Do("wait 0.5", "click Play", "wait 1");
        Assert.Equal("GameScene", Scene);
    }

    /// <summary>
    /// The button opens the scene from the splash and from the game; Back returns to where it came
    /// from, Escape to the splash.
    /// </summary>
    protected static void AssertOpensAndGoesBack(string button, string scene)
    {
        foreach (string from in new[] { "SplashScene", "GameScene" })
        {
            Do("click " + button, "wait 1");
            Assert.Equal(scene, Scene);
            Do("click Back", "wait 1");
            Assert.Equal(from, Scene);
            if (from == "SplashScene")
            {
                Play();
            }
        }
        Do("click " + button, "wait 1", "key Escape", "wait 1");
        Assert.Equal("SplashScene", Scene);
    }

    /// <summary>A plain tap throws the default bottle one full turn: it lands standing.</summary>
    protected static void ThrowStanding()
    {
        Do("click Bottle", "wait 3.5");
    }

    /// <summary>A longer drag turns the bottle too far: it lands fallen.</summary>
    protected static void ThrowFalling()
    {
        Do("drag Bottle 100 0.5", "wait 3");
    }

    /// <summary>Taps the open box until it closes; gives the ids of the cards added, one per card.</summary>
    protected static int[] OpenBox()
    {
        int[] before = Enumerable.Range(0, 85).Select(ItemsController.GetCards).ToArray();
        for (int taps = 0; Find("OpenBoxCanvas") != null; taps++)
        {
            Assert.True(taps < 20, "the box never closed");
            Do("click Box", "wait 1");
        }
        return Enumerable.Range(0, 85).SelectMany(id => Enumerable.Repeat(id, ItemsController.GetCards(id) - before[id])).ToArray();
    }
}
