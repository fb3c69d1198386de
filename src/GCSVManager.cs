using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers tables under a Resources path and loads each one once, either all in steps (Load()) or
/// one on demand (Load(parser)).
/// </summary>
public class GCSVManager
{
    private class S_Table
    {
        public GCSVParser parser;
        public string path;
        public bool IsLoaded;
    }

    private List<S_Table> m_listTable = new List<S_Table>();

    public void Add(GCSVParser parser, string resourcePath)
    {
        if (null != _Find(parser))
            return;

        S_Table table = new S_Table();
        table.parser = parser;
        table.path = resourcePath;
        m_listTable.Add(table);
    }

    /// <summary>
    /// Loads the next table not yet loaded. Returns false once every table is loaded, so the
    /// caller polls it until then.
    /// </summary>
    public bool Load()
    {
        for (int i = 0; i < m_listTable.Count; ++i)
        {
            if (m_listTable[i].IsLoaded)
                continue;

            _Load(m_listTable[i]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Loads the parser's table if it is registered and not loaded yet; an unregistered parser is
    /// left alone.
    /// </summary>
    public void Load(GCSVParser parser)
    {
        S_Table table = _Find(parser);
        if (null != table && false == table.IsLoaded)
            _Load(table);
    }

    private S_Table _Find(GCSVParser parser)
    {
        for (int i = 0; i < m_listTable.Count; ++i)
        {
            if (m_listTable[i].parser == parser)
                return m_listTable[i];
        }
        return null;
    }

    private void _Load(S_Table table)
    {
        // Marked first so a missing or broken file is not retried on every poll.
        table.IsLoaded = true;

        TextAsset asset = Resources.Load<TextAsset>(table.path);
        if (null == asset)
        {
            Debug.LogError("GCSVManager:Load not found " + table.path);
            return;
        }
        table.parser.Parse(asset.text);
    }
}
