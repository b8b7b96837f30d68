using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs the game through the host in this process, each start as a fresh process would: the
/// scripts' and stand-ins' static state set back. PlayerPrefs are in a file of the test's own, kept
/// from start to start within a test; the output is captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly List<(FieldInfo field, object value, object[] items)> initial = Snapshot();
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Reset();
        Console.SetOut(output);
    }

    void Reset()
    {
        foreach ((FieldInfo field, object value, object[] items) in initial)
        {
            if (!field.IsInitOnly) field.SetValue(null, value);
            if (value is IList list && !list.IsFixedSize) { list.Clear(); foreach (object o in items) list.Add(o); }
            if (value is IDictionary map) { map.Clear(); foreach (DictionaryEntry e in items) map.Add(e.Key, e.Value); }
        }
        PlayerPrefs.path = prefs;
        UnityEngine.Random.seed = 7;
    }

    static List<(FieldInfo, object, object[])> Snapshot()
    {
        var fields = new List<(FieldInfo, object, object[])>();
        foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly, typeof(Host).Assembly })
            foreach (Type t in a.GetTypes())
                if (!t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral)
                        {
                            object v = f.GetValue(null);
                            var items = new List<object>();
                            if (v is IDictionary map) foreach (DictionaryEntry e in map) items.Add(e);
                            else if (v is IList list) foreach (object o in list) items.Add(o);
                            fields.Add((f, v, items.ToArray()));
                        }
        return fields;
    }

    /// <summary>Starts the host at the menu (after a restart, as the same device: PlayerPrefs stay)
    /// and types the commands; returns what was printed.</summary>
    protected string Start(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        Engine.Reset();
        Reset();
        Host.Start();
        Run(commands);
        return output.ToString().Substring(from);
    }

    /// <summary>Starts at the menu, pays for the upgrade with the test's own call, opens Highland Run
    /// (1) or Castle (2) through the game's own check, then types the commands.</summary>
    protected string StartPaid(int scene, params string[] commands)
    {
        string printed = Start("wait 0.1");
        GoogleIAB.MarkPaidForTest("highland_run_castle");
        return printed + Run("tap upgradeButtonHorse", "wait 0.1", scene == 1 ? "tap horseButton" : "tap castleButton") + Run(commands);
    }

    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) Host.Execute(c);
        return output.ToString().Substring(from);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        File.Delete(prefs);
    }
}
