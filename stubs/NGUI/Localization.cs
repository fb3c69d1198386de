// Stand-in for NGUI's Localization (NGUI stand-in, see README): looks texts up in the table
// Resources/Localization (src/Resources/Localization.csv): a header row "KEY,English,Korean,...", then
// one row per key; a field may be double-quoted, with "" for a quote, and may then hold commas and line
// breaks. The table is read on first use (and read again if the host or a test points Resources at
// another folder). Get answers the current language's text, the English text when that cell is empty,
// and the key itself when the key is missing (or the file is). language starts as "English"; setting it
// to a language that is a column of the table switches to it, any other value leaves it unchanged.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    const string DefaultLanguage = "English";

    static string s_language = DefaultLanguage;
    static string s_loadedFrom;
    static bool s_loaded;
    static string[] s_languages = new string[0];
    static Dictionary<string, string[]> s_table = new Dictionary<string, string[]>();

    public static string language
    {
        get { return s_language; }
        set
        {
            Load();
            if (value != null && Column(value) > 0) s_language = value;
            else Debug.LogWarning("Localization: no language '" + value + "' in the table; staying with " + s_language);
        }
    }

    public static string Get(string key)
    {
        if (key == null) return null;
        Load();
        if (!s_table.TryGetValue(key, out string[] row)) return key;
        int column = Column(s_language);
        string text = column > 0 && column < row.Length ? row[column] : string.Empty;
        if (string.IsNullOrEmpty(text))
        {
            int english = Column(DefaultLanguage);
            text = english > 0 && english < row.Length ? row[english] : string.Empty;
        }
        return text;
    }

    public static bool Exists(string key)
    {
        if (key == null) return false;
        Load();
        return s_table.ContainsKey(key);
    }

    /// <summary>Index of a language's column (the key is column 0); -1 when it has none.</summary>
    static int Column(string name)
    {
        for (int i = 1; i < s_languages.Length; ++i)
            if (s_languages[i] == name) return i;
        return -1;
    }

    static void Load()
    {
        string folder = Engine.ResourcesFolder;
        if (s_loaded && s_loadedFrom == folder) return;
        s_loaded = true;
        s_loadedFrom = folder;
        s_languages = new string[0];
        s_table = new Dictionary<string, string[]>();

        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogWarning("Localization: Resources/Localization not found; texts are shown by their keys");
            return;
        }
        List<string[]> rows = ParseCsv(asset.text);
        if (rows.Count == 0) return;
        s_languages = Array.ConvertAll(rows[0], h => h.Trim());
        for (int i = 1; i < rows.Count; ++i)
        {
            string[] row = rows[i];
            if (row.Length == 0 || string.IsNullOrEmpty(row[0])) continue;
            s_table[row[0]] = row;
        }
    }

    /// <summary>Splits CSV text into rows of fields (quoted fields may hold commas, "" and line breaks).</summary>
    static List<string[]> ParseCsv(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool rowHasData = false;
        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
                else quoted = false;
                continue;
            }
            switch (c)
            {
                case '"':
                    quoted = true;
                    rowHasData = true;
                    break;
                case ',':
                    fields.Add(field.ToString());
                    field.Clear();
                    rowHasData = true;
                    break;
                case '\r':
                    break;
                case '\n':
                    EndRow(rows, fields, field, rowHasData);
                    rowHasData = false;
                    break;
                default:
                    field.Append(c);
                    rowHasData = true;
                    break;
            }
        }
        EndRow(rows, fields, field, rowHasData);
        return rows;
    }

    static void EndRow(List<string[]> rows, List<string> fields, StringBuilder field, bool rowHasData)
    {
        if (rowHasData)
        {
            fields.Add(field.ToString());
            rows.Add(fields.ToArray());
        }
        fields.Clear();
        field.Clear();
    }
}
