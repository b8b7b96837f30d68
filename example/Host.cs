// The host: it does the engine's part for the game's scripts. It registers one builder per scene,
// loads scene 0, then reads the player's commands from standard input, one a line (README.md).
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Host
{
    public static int Main(string[] args)
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
        return 0;
    }

    /// <summary>Empties the engine, registers the scene builders, loads scene 0 and runs its first
    /// frame. Scenes 1 and 2 are reached only through the game's own LoadLevel calls.</summary>
    public static void Start()
    {
        Engine.Reset();
        Application.AddLevel(0, Village.Build);
        Application.AddLevel(1, Highland.Build);
        Application.AddLevel(2, Castle.Build);
        Engine.Load(0);
        Frame();
    }

    /// <summary>One frame; when a script loaded a scene in it, the new scene's first frame too, as
    /// the engine runs it before the player's next touch.</summary>
    static void Frame()
    {
        if (Engine.Frame()) Engine.Frame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        Action command;
        try
        {
            command = Parse(words);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("could not do: " + line + " (" + e.Message + ")");
            return;
        }
        if (command == null)
        {
            Console.WriteLine("could not do: " + line + " (unknown command)");
            return;
        }
        try
        {
            command();
        }
        catch (Exception e)
        {
            // A script's throw while handling the input is logged, and play goes on, as in the engine.
            Console.WriteLine($"Exception in {line}: {e.GetType().Name}: {e.Message}");
        }
    }

    /// <summary>The command a line's words make; a malformed one throws here, before anything runs.</summary>
    static Action Parse(string[] words)
    {
        switch (words[0])
        {
            case "tap": return Touch(words[1], POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP);
            case "press": return Touch(words[1], POINTER_INFO.INPUT_EVENT.PRESS);
            case "release": return Touch(words[1], POINTER_INFO.INPUT_EVENT.TAP);
            case "drag":
                float dx = Number(words[1]), dy = Number(words[2]);
                return () => { Input.Drag(dx, dy); Frame(); };
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                return () => { Input.ReleaseKey(key); Frame(); };
            case "wait":
                int frames = (int)Math.Round(Number(words[1]) / Time.frameTime);
                return () => { for (int i = frames; i > 0; i--) Frame(); };
            case "background":
            case "foreground":
                bool paused = words[0] == "background";
                return () => { Engine.SendToAll("OnApplicationPause", paused); Frame(); };
            case "show": return Show;
            default: return null;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static Action Touch(string name, params POINTER_INFO.INPUT_EVENT[] events) => () =>
    {
        GameObject target = GameObject.Find(name);
        UIButton button = target == null ? null : target.GetComponent<UIButton>();
        if (button == null)
            Console.WriteLine("could not do: no button " + name);
        else if (button.hidden)
            Console.WriteLine("could not do: " + name + " is hidden");
        else
        {
            foreach (POINTER_INFO.INPUT_EVENT e in events) button.OnInput(e);
            Frame();
        }
    };

    /// <summary>Prints the panel shown, the cameras on, the sounds, and each text not hidden.</summary>
    static void Show()
    {
        foreach (GameObject g in Engine.Objects)
        {
            if (!g.activeInHierarchy) continue;
            foreach (UIPanelManager p in g.GetComponents<UIPanelManager>()) Console.WriteLine("panel: " + p.currentPanel);
            foreach (Camera c in g.GetComponents<Camera>())
                if (c.enabled) Console.WriteLine($"camera {g.name} at {g.transform.position} fov {c.fieldOfView:0.#}");
            foreach (AudioSource a in g.GetComponents<AudioSource>())
                Console.WriteLine($"audio {g.name}: volume {a.volume:0.00}{(a.isPlaying ? ", playing " + a.clip?.name : "")}{(a.lastOneShot != null ? ", last one-shot " + a.lastOneShot.name : "")}");
            foreach (SpriteText t in g.GetComponents<SpriteText>())
            {
                Transform parent = g.transform.parent;
                bool label = parent != null && parent.GetComponent<UIButton>() != null;
                if (!t.hidden && t.Text != string.Empty)
                    Console.WriteLine($"{(label ? "button " + parent.name : "text " + g.name)}: {t.Text.Trim().Replace("\n", " ").Replace("\t", "")}");
            }
            foreach (UIStateToggleBtn b in g.GetComponents<UIStateToggleBtn>()) Console.WriteLine($"toggle {g.name}: {b.StateName}");
        }
    }

    /// <summary>Fills each unset public reference of every script with the scene object named as the
    /// field, so that fields of the same name in different scripts share one object.</summary>
    public static void WireByName()
    {
        var byName = new System.Collections.Generic.Dictionary<string, GameObject>();
        foreach (GameObject g in Engine.Objects) byName.TryAdd(g.name, g);
        foreach (GameObject g in Engine.Objects)
            foreach (Component c in g.GetComponents<Component>())
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject)) continue;
                    if ((UnityEngine.Object)f.GetValue(c) != null || !byName.TryGetValue(f.Name, out GameObject named)) continue;
                    object value = f.FieldType == typeof(GameObject) ? named : named.GetComponent(f.FieldType);
                    if (value != null) f.SetValue(c, value);
                }
    }
}
