using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current language's texts, read from the table of that name in Resources: one KEY=text a
/// line, with {0}... where values are filled in.
/// </summary>
public static class Localisation
{
    static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void SetLanguage(string language)
    {
        texts.Clear();
        TextAsset table = (TextAsset)Resources.Load(language);
        foreach (string line in table.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                texts[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r');
            }
        }
    }

    /// <summary>
    /// Without values the text is returned as stored; a key not in the table comes back as itself.
    /// </summary>
    public static string GetString(string key, params string[] values)
    {
        string text;
        if (!texts.TryGetValue(key, out text))
        {
            return key;
        }
        return values.Length == 0 ? text : string.Format(text, values);
    }
}
