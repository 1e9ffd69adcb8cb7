// The host's part: starts the game at the Menu, then takes typed commands, one a line, each followed by one frame.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    const string Help = "commands: click NAME, slide NAME VALUE, axis H V, mouse down|up, wait SECONDS, show, quit";

    public static void Main()
    {
        // The Create option makes only the base application data folder; PlayerPrefs.Save makes
        // the chain-game folder when it first writes.
        Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "chain-game", "prefs.txt"));
        Console.WriteLine(Help);
        string line;
        // Stops at a game quit, at end of input, or at a quit line, which runs no frame.
        while (!Application.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Do(line);
        }
    }

    // A new play, with the player's prefs kept in the given file.
    public static void Start(string prefsFile)
    {
        PlayerPrefs.Load(prefsFile);
        // Register must come before Play, whose scene load looks the name up in Engine.Scenes;
        // clearing HasQuit lets a play after a quit run.
        Application.HasQuit = false;
        Scenes.Register();
        Engine.Play(typeof(PlayerController).Assembly, "Menu");
    }

    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "click" when w.Length == 2:
                Click(w[1]);
                break;
            // A failed guard, such as a bad number or no active object with a Slider, falls to
            // default: help is printed and no frame runs.
            case "slide" when Number(w, 2, out float value) && Find(w[1])?.GetComponent<Slider>() is Slider slider:
                slider.value = value;
                break;
            case "axis" when Number(w, 1, out float horizontal) && Number(w, 2, out float vertical):
                Input.Axes["Horizontal"] = horizontal;
                Input.Axes["Vertical"] = vertical;
                break;
            case "mouse" when w.Length == 2:
                Input.LeftButtonHeld = w[1] == "down";
                break;
            case "wait" when Number(w, 1, out float seconds):
                // With the frame at the end of Do, wait runs round(seconds / 0.02) frames: wait 1
                // gives 49 here plus 1, so 50; wait 0 still gives one.
                for (int i = 1; i < Math.Round(seconds / 0.02f); i++)
                {
                    Engine.RunFrame();
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(Help);
                return;
        }
        Engine.RunFrame();
    }

    /// <summary>
    /// Takes the first active match in Engine.Objects order, so a second active object of the same
    /// name can't be reached.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    static bool Number(string[] w, int i, out float value) => float.TryParse(w.ElementAtOrDefault(i), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    // Pointer enter and down, then the button's onClick, as a mouse click on a UI element does.
    static void Click(string name)
    {
        GameObject target = Find(name);
        Canvas canvas = null;
        // Walks up to the nearest Canvas; no target, no canvas, or a disabled nearest canvas all
        // lead to the message below.
        for (Transform t = target?.transform; t != null && canvas == null; t = t.parent)
        {
            canvas = t.GetComponent<Canvas>();
        }
        if (canvas == null || !canvas.enabled)
        {
            Console.WriteLine("nothing to click named " + name);
            return;
        }
        // Each step runs only if some component provides it, so an object without a Button still
        // gets its pointer handlers.
        target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
        target.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
        target.GetComponent<Button>()?.onClick();
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Engine.Objects.Where(g => g.transform.parent == null).ToList().ForEach(g => Show(g.transform, ""));
    }

    // What a player sees of an active object; a disabled canvas hides what it holds.
    static void Show(Transform t, string indent)
    {
        GameObject g = t.gameObject;
        if (!g.activeSelf)
        {
            return;
        }
        Canvas canvas = g.GetComponent<Canvas>();
        // Only the first kind that fits is shown, so a canvas is never shown as text, slider or
        // button.
        string seen = canvas != null ? (canvas.enabled ? "on" : "off")
            : g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text ? "\"" + text.text?.Replace("\n", " | ") + "\""
            : g.GetComponent<Slider>() is Slider slider ? "slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture)
            : g.GetComponent<Button>() != null ? "button"
            : g.GetComponent<Animator>() is Animator animator ? "page " + (animator.Triggers == "" ? "0" : animator.Triggers)
            : g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite ? (sprite.enabled ? "at " + t.position : "hidden")
            : null;
        // Objects of none of these kinds print nothing and leave the indent unchanged for their
        // children.
        if (seen != null)
        {
            Console.WriteLine(indent + g.name + ": " + seen);
            indent += "  ";
        }
        // A disabled canvas still prints itself as off, but its children are not visited.
        for (int i = 0; i < t.childCount && (canvas == null || canvas.enabled); i++)
        {
            Show(t.GetChild(i), indent);
        }
    }
}
