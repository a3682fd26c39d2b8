// The start's commands: what a player's hand and eyes do, turned into the engine stand-in's host calls.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Session
{
    public const float Step = 1f / 30f;

    public static void Start(string player_prefs_path)
    {
        EngineHost.PlayerPrefsPath = player_prefs_path;
        Scenes.Register();
        EngineHost.LoadFirstScene();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0, n = Mathf.Max(1, Mathf.RoundToInt(seconds / Step)); i < n; i++) EngineHost.Step(Step);
    }

    static Vector3 ToScreen(Vector3 world) => Camera().WorldToScreenPoint(world);

    static Camera Camera() => UnityEngine.Object.FindObjectOfType<Camera>();

    static void Mouse(Vector3 world, bool held)
    {
        EngineHost.SetInput(ToScreen(world), held);
        EngineHost.Step(Step);
    }

    public static void Tap(float x, float y)
    {
        Mouse(new Vector3(x, y, 0), true);
        Mouse(new Vector3(x, y, 0), false);
    }

    /// <summary>
    /// A drag that doesn't let go: the next tap, drag or press goes on from there and lets go.
    /// </summary>
    public static void Hold(float x1, float y1, float x2, float y2)
    {
        Mouse(new Vector3(x1, y1, 0), true);
        for (int i = 1; i <= 5; i++) Mouse(new Vector3(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, 0), true);
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Hold(x1, y1, x2, y2);
        Mouse(new Vector3(x2, y2, 0), false);
    }

    /// <summary>
    /// A real click: the mouse goes down and up on the button, then its onClick runs. False when no
    /// active button has that name.
    /// </summary>
    public static bool Press(string name)
    {
        Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == name && b.enabled);
        if (button == null) return false;
        Mouse(button.transform.position, true);
        EngineHost.SetInput(ToScreen(button.transform.position), false);
        button.onClick.Invoke();
        EngineHost.Step(Step);
        return true;
    }

    public static bool Key(string name)
    {
        if (!Enum.TryParse(name, true, out KeyCode key)) return false;
        EngineHost.SetInput(Input.mousePosition, false, key);
        EngineHost.Step(Step);
        EngineHost.SetInput(Input.mousePosition, false);
        return true;
    }

    /// <summary>
    /// The screen: each active text with its object's name, then each shown sprite with its name and
    /// world position.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.enabled) screen.AppendLine($"{text.name}: {text.text}");
        foreach (TMPro.TextMeshPro text in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>())
            if (text.enabled) screen.AppendLine($"{text.name}: {text.text}");
        foreach (SpriteRenderer render in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
            if (render.enabled && render.sprite != null) screen.AppendLine(Sprite(render.name, render.sprite, render.transform.position));
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
            if (image.enabled && image.sprite != null && image.color.a > 0) screen.AppendLine(Sprite(image.name, image.sprite, image.transform.position));
        return screen.ToString();
    }

    static string Sprite(string name, Sprite sprite, Vector3 position) =>
        string.Format(CultureInfo.InvariantCulture, "[{0}] {1} ({2:0.##}, {3:0.##})", sprite.name, name, position.x, position.y);

    /// <summary>
    /// Runs one command line; false for a line it does not know.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0].ToLowerInvariant())
        {
            case "wait" when words.Length == 2: Wait(F(1)); return true;
            case "tap" when words.Length == 3: Tap(F(1), F(2)); return true;
            case "drag" when words.Length == 5: Drag(F(1), F(2), F(3), F(4)); return true;
            case "hold" when words.Length == 5: Hold(F(1), F(2), F(3), F(4)); return true;
            case "press" when words.Length == 2: return Press(words[1]);
            case "key" when words.Length == 2: return Key(words[1]);
            case "show": Console.Write(Show()); return true;
            case "quit": EngineHost.Quit(); return true;
        }
        return false;
    }
}
