using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the interface language from the system language and gives the Russian texts from
/// Resources/Russian.txt, one "English key=Russian text" a line.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public Font rusFont;

    /// <summary>
    /// "russian" on a Russian system, else "english". Worked out on each read, so it is right even
    /// before Awake.
    /// </summary>
    public static string Language
    {
        get { return Application.systemLanguage == SystemLanguage.Russian ? "russian" : "english"; }
    }

    public static Font RusFont { get; private set; }

    private static Dictionary<string, string> russian;

    private void Awake()
    {
        RusFont = rusFont;
    }

    /// <summary>
    /// English shows the key itself. Russian shows the key's entry with the Russian font, or the key
    /// when the table has none (e.g. error messages).
    /// </summary>
    public static void SetLocalizedText(Text t, string key)
    {
        if (Language == "english")
        {
            t.text = key;
            return;
        }
        if (russian == null)
        {
            russian = Resources.Load<TextAsset>("Russian").text
                .Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(A => A.Contains("="))
                .ToDictionary(A => A.Substring(0, A.IndexOf('=')), A => A.Substring(A.IndexOf('=') + 1));
        }
        t.text = russian.ContainsKey(key) ? russian[key] : key;
        t.font = RusFont;
    }
}
