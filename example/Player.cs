using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does what the player does: waits, taps, drags and presses keys, each turned into frames of the
/// game, and tells what the screen shows.
/// </summary>
public static class Player
{
    public static void Start()
    {
        Host.Start(Scenes.All);
        Host.Frame();
    }

    /// <summary>Runs one command and returns what the screen shows after it.</summary>
    public static string Run(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string shown = "";
        try
        {
            shown = Do(words);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "cannot read '" + command + "': wait S, click NAME, drag NAME DY S, key KEY or show";
        }
        return shown + Report();
    }

    private static string Do(string[] words)
    {
        string shown = "";
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "click":
                if (Target(words[1], out GameObject clicked))
                {
                    Button button = clicked.GetComponent<Button>();
                    if (button != null && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    else
                    {
                        clicked.SendMessage("OnMouseDown");
                        clicked.SendMessage("OnMouseUp");
                    }
                    Host.Frame();
                }
                else
                {
                    shown = "no active object " + words[1] + "\n";
                }
                break;
            case "drag":
                if (Target(words[1], out GameObject dragged))
                {
                    Drag(dragged, Number(words[2]), Number(words[3]));
                }
                else
                {
                    shown = "no active object " + words[1] + "\n";
                }
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                Host.PressKey(key);
                Host.Frame();
                Host.ReleaseKey(key);
                Host.Frame();
                break;
            case "show":
                shown = Show();
                break;
            default:
                throw new ArgumentException(words[0]);
        }
        return shown;
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Frames(seconds); i++)
        {
            Host.Frame();
        }
    }

    /// <summary>Presses on the object, moves the pointer dy pixels up over the time given, lets go.</summary>
    public static void Drag(GameObject target, float dy, float seconds)
    {
        Host.SetPointer(Vector3.zero);
        target.SendMessage("OnMouseDown");
        int frames = Frames(seconds);
        for (int i = 1; i <= frames; i++)
        {
            Host.SetPointer(new Vector3(0, dy * i / frames, 0));
            Host.Frame();
        }
        target.SendMessage("OnMouseUp");
        Host.Frame();
    }

    /// <summary>The active scene's name and the text of every active Text.</summary>
    public static string Report()
    {
        StringBuilder report = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            report.Append("\n  " + text.name + ": " + text.text);
        }
        return report.ToString();
    }

    /// <summary>Every active object with its text, sprite or texture and its state.</summary>
    public static string Show()
    {
        StringBuilder shown = new StringBuilder();
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
        {
            Show(g, "", shown);
        }
        return shown.ToString();
    }

    private static void Show(GameObject g, string indent, StringBuilder shown)
    {
        shown.Append(indent + g.name);
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
        RawImage raw = g.GetComponent<RawImage>();
        Button button = g.GetComponent<Button>();
        if (text != null)
        {
            shown.Append(" \"" + text.text + "\"");
        }
        if (image != null && image.sprite)
        {
            shown.Append(" sprite=" + Name(image.sprite));
        }
        if (sprite != null && sprite.sprite)
        {
            shown.Append(" sprite=" + Name(sprite.sprite));
        }
        if (raw != null && raw.texture)
        {
            shown.Append(" texture=" + raw.texture.name);
        }
        if (image != null && !image.enabled)
        {
            shown.Append(" (hidden)");
        }
        if (button != null && !button.interactable)
        {
            shown.Append(" (not interactable)");
        }
        shown.Append('\n');
        for (int i = 0; i < g.transform.childCount; i++)
        {
            GameObject child = g.transform.GetChild(i).gameObject;
            if (child.activeSelf)
            {
                Show(child, indent + "  ", shown);
            }
        }
    }

    /// <summary>A downloaded sprite has no name: its size stands for it.</summary>
    private static string Name(Sprite sprite)
    {
        return string.IsNullOrEmpty(sprite.name) ? sprite.texture.width + "x" + sprite.texture.height : sprite.name;
    }

    private static bool Target(string name, out GameObject target)
    {
        target = GameObject.Find(name);
        return target != null;
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static int Frames(float seconds)
    {
        return (int)Math.Round(seconds * 60);
    }
}
