using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text table asset that LocalizationService reads: its language and one text per id.
/// </summary>
public class LocalizationTable : ScriptableObject
{
    public string language = "en";
    public List<Entry> texts = new List<Entry>();

    [Serializable]
    public class Entry
    {
        public int id;
        public string text;
    }
}
