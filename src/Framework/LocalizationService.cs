using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by id, read once from the LocalizationTable asset at
/// Resources/Localization/texts.
/// </summary>
public static class LocalizationService
{
    private const string TablePath = "Localization/texts";

    private static Dictionary<int, string> texts;
    private static string language;

    /// <summary>
    /// True when the table is the English one; configs then show their English names.
    /// </summary>
    public static bool IsEnglish
    {
        get
        {
            Load();
            return language == "en";
        }
    }

    /// <summary>
    /// The text of that id; an unknown id gives "#id" and a warning.
    /// </summary>
    public static string Get(int id)
    {
        Load();
        string text;
        if (texts.TryGetValue(id, out text))
        {
            return text;
        }
        Debug.LogWarning("No text with id " + id);
        return "#" + id;
    }

    private static void Load()
    {
        if (texts != null)
        {
            return;
        }
        texts = new Dictionary<int, string>();
        language = "en";
        var table = Resources.Load<LocalizationTable>(TablePath);
        if (table == null)
        {
            Debug.LogError("No text table at Resources/" + TablePath);
            return;
        }
        language = table.language;
        foreach (var entry in table.texts)
        {
            texts[entry.id] = entry.text;
        }
    }
}
