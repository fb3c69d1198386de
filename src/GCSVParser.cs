/*
 * Turns CSV text into one dictionary per data row and passes each to the callback set by
 * SetCallback; with none set, Parse reads the text and reports nothing. _Split does the character
 * work, Parse pairs cells with the trimmed header names, and the GetItem helpers read typed values
 * from those dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Base of every table class (P*Csv). Parse reads CSV text whose first row names the columns and
/// hands each later row to the callback as column -> cell. Cells may be double-quoted, with ""
/// for a quote inside; blank lines are skipped.
/// </summary>
public class GCSVParser
{
    public delegate void funcCallback(Dictionary<string, string> hashValue);

    private funcCallback m_callback;

    public void SetCallback(funcCallback cb)
    {
        m_callback = cb;
    }

    public void Parse(string text)
    {
        List<List<string>> rows = _Split(text);
        if (0 == rows.Count)
            return;

        List<string> header = rows[0];
        for (int r = 1; r < rows.Count; ++r)
        {
            Dictionary<string, string> hashValue = new Dictionary<string, string>();
            for (int c = 0; c < header.Count; ++c)
            {
                // Cells missing from a short row read as empty, and cells beyond the header's
                // count are dropped. A repeated header name keeps the later column's cell.
                // Example: header a,b and row 1 gives a=1, b empty.
                hashValue[header[c].Trim()] = c < rows[r].Count ? rows[r][c] : string.Empty;
            }

            if (null != m_callback)
                m_callback(hashValue);
        }
    }

    /// <summary>
    /// A missing column reads as an empty string.
    /// </summary>
    public string GetItem_Str(Dictionary<string, string> hashValue, string key)
    {
        string value;
        if (hashValue.TryGetValue(key, out value))
            return value;

        Debug.LogWarning("GCSVParser:GetItem_Str no column " + key);
        return string.Empty;
    }

    public int GetItem_Int(Dictionary<string, string> hashValue, string key)
    {
        return GValueParse.IntParse(GetItem_Str(hashValue, key));
    }

    public float GetItem_Float(Dictionary<string, string> hashValue, string key)
    {
        float value;
        // A missing or unparsable cell gives 0, since TryParse sets the value to zero on failure.
        float.TryParse(GetItem_Str(hashValue, key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    private static List<List<string>> _Split(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool blank = true;

        for (int i = 0; i < text.Length; ++i)
        {
            char ch = text[i];
            if (quoted)
            {
                // Inside quotes a doubled quote is one literal quote, and commas and line breaks
                // stay part of the cell.
                if ('"' == ch && i + 1 < text.Length && '"' == text[i + 1]) { cell.Append('"'); ++i; }
                else if ('"' == ch) quoted = false;
                else cell.Append(ch);
                continue;
            }

            if ('"' == ch) { quoted = true; blank = false; }
            else if (',' == ch) { row.Add(cell.ToString()); cell.Length = 0; blank = false; }
            else if ('\n' == ch || '\r' == ch)
            {
                // A \r\n pair ends one row, not two.
                if ('\r' == ch && i + 1 < text.Length && '\n' == text[i + 1]) ++i;
                row.Add(cell.ToString());
                // blank stays true only when the line had no comma, quote or text, so a line
                // holding just "" still counts as a row.
                if (!blank || 0 < cell.Length) rows.Add(row);
                row = new List<string>();
                cell.Length = 0;
                blank = true;
            }
            else { cell.Append(ch); blank = false; }
        }

        // The last row needs no trailing line break; its final cell is closed here.
        row.Add(cell.ToString());
        if (!blank || 0 < cell.Length) rows.Add(row);
        return rows;
    }
}
