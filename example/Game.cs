using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Loads scene 0 as the game does, then plays the scenes from one command a line on standard
/// input: it runs the frames and hands in the phone's touches and keys, button presses and what
/// the ball meets.
/// </summary>
public static class Game
{
    const float FrameTime = 1 / 60f;

    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // As in Unity, a failure is logged and the game goes on.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;

        switch (words[0])
        {
            case "load":
                if (words.Length > 2)
                    LevelManager.Level = int.Parse(words[2]);
                Engine.LoadScene(int.Parse(words[1]));
                // The player sees the scene's first frame before it can touch anything.
                Engine.Frame(FrameTime);
                break;
            case "wait":
                for (int i = 0; i < Math.Round(Number(words[1]) / FrameTime); i++)
                    Engine.Frame(FrameTime);
                break;
            case "touch":
                Input.Set(new Touch { phase = Enum.Parse<TouchPhase>(words[1], true), position = new Vector2(Number(words[2]), Number(words[3])) }, null);
                Engine.Frame(FrameTime);
                break;
            case "key":
                Input.Set(null, Enum.Parse<KeyCode>(words[1], true));
                Engine.Frame(FrameTime);
                break;
            case "click":
                Click(words[1]);
                break;
            case "hit":
                Hit(words[1]);
                break;
            case "camera":
                Transform eye = Camera.main.transform;
                eye.position = new Vector3(Number(words[1]), Number(words[2]), eye.position.z);
                break;
            case "ads":
                Advertisement.ready = words[1] == "on";
                break;
            case "signin":
                Social.signedIn = words[1] == "on";
                break;
            case "show":
                Engine.Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>A hidden button, or one that can't be pressed, takes no press.</summary>
    static void Click(string name)
    {
        Button button = Engine.All<Button>().Find(b => b.name == name);
        if (button == null)
            Console.WriteLine("no button " + name);
        else if (button.enabled && button.interactable && (button.image == null || button.image.enabled))
            button.onClick.Invoke();
    }

    /// <summary>
    /// Moves the ball onto the nearest active object named or tagged name, and hands the ball what
    /// it met, as the physics engine would.
    /// </summary>
    static void Hit(string name)
    {
        GameObject ball = GameObject.Find("Ball");
        Collider target = Engine.All<Collider>()
            .Where(c => c.enabled && c.gameObject != ball && (c.name == name || c.tag == name))
            .OrderBy(c => (c.transform.position - ball.transform.position).magnitude)
            .FirstOrDefault();
        if (target == null || !ball.GetComponent<Collider>().enabled)
        {
            Console.WriteLine("the ball meets no " + name);
            return;
        }

        ball.transform.position = target.transform.position;
        if (target.isTrigger)
            ball.SendMessage("OnTriggerEnter", target);
        else
            ball.SendMessage("OnCollisionEnter", new Collision(target.gameObject));
    }
}
