// The start: plays the engine's part for the game's scripts. It registers the scenes, loads
// MainMenu, then takes one command a line from standard input as a player's touches:
//   click NAME         a touch on the active, interactable button of that name; then one frame
//   wait SECONDS       frames of 1/60 s for that long
//   enter A B          A and B meet as triggers; then one frame
//   hit A B            A and B collide; then one frame
//   turn NAME DEGREES  turns the object about its z axis, at most 30 degrees a frame
//   lean AMOUNT        holds the Horizontal axis at AMOUNT (-1 left to 1 right, 0 lets go) until
//                      the next lean; then one frame
//   look               the active scene, then each active object with the text it shows
//   quit
// Names with spaces go in double quotes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        Start();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Execute(line);
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Step();
    }

    /// <summary>
    /// One frame. A frame that loads a scene is followed by one more, so that the new scene has
    /// started before the next touch, as it has by the time a player can touch it.
    /// </summary>
    static void Step()
    {
        if (EngineHost.Frame(FrameTime))
            EngineHost.Frame(FrameTime);
    }

    public static void Execute(string line)
    {
        var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60f); i > 0; i--)
                        Step();
                    break;
                case "enter":
                    Meet(words[1], words[2], "OnTriggerEnter", other => other);
                    break;
                case "hit":
                    Meet(words[1], words[2], "OnCollisionEnter", other => new Collision(other));
                    break;
                case "turn":
                    Turn(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "lean":
                    EngineHost.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture));
                    Step();
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("Can't read: " + line);
        }
    }

    /// <summary>Each active object in scene order, with its path.</summary>
    static IEnumerable<(GameObject go, string path)> Active()
    {
        IEnumerable<(GameObject, string)> Walk(GameObject go, string path)
        {
            if (!go.activeSelf)
                return Enumerable.Empty<(GameObject, string)>();
            return new[] { (go, path) }.Concat(go.transform.Cast<Transform>().SelectMany(t => Walk(t.gameObject, path + "/" + t.name)));
        }
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(root => Walk(root, root.name)).ToList();
    }

    static void Click(string name)
    {
        var button = Active().Select(a => a.go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable && b.name == name);
        if (button == null)
        {
            Console.WriteLine("No active button named " + name + ".");
            return;
        }
        try { button.onClick.Invoke(); }
        catch (Exception e) { Console.Error.WriteLine(e); }
        Step();
    }

    static GameObject Named(string name)
    {
        var go = GameObject.Find(name);
        if (!go)
            Console.WriteLine("No active object named " + name + ".");
        return go;
    }

    static void Meet(string a, string b, string message, Func<Collider, object> contact)
    {
        GameObject first = Named(a), second = Named(b);
        if (!first || !second)
            return;
        first.SendMessage(message, contact(second.GetComponent<Collider>()));
        second.SendMessage(message, contact(first.GetComponent<Collider>()));
        Step();
    }

    static void Turn(string name, float degrees)
    {
        var go = Named(name);
        while (go && degrees != 0f)
        {
            float step = Math.Clamp(degrees, -30f, 30f);
            var angles = go.transform.eulerAngles;
            go.transform.eulerAngles = new Vector3(angles.x, angles.y, angles.z + step);
            degrees -= step;
            Step();
        }
    }

    static void Look()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (var (go, path) in Active())
        {
            string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
            Console.WriteLine(text == null ? path : path + ": " + text);
        }
    }
}
