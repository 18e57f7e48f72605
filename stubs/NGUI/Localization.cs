// Stand-in for NGUI's Localization: key-to-text tables per language that the host loads (Set, or LoadCsv with
// NGUI's "KEY,English,French,..." layout); Get answers from the current language's table, or the key itself.
// Changing the language sends "OnLocalize" through every active object, as NGUI does, so UILocalize and the
// game's own receivers relabel. GetSystemDefaultLanguage is the game's own addition: it answers the system's
// language as the game's InterfaceLanguage enum (looked up by name, since this project cannot name the game's
// types), else its English member.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Localization
{
    private const string DefaultLanguage = "English";

    private static readonly Dictionary<string, Dictionary<string, string>> sTables = new Dictionary<string, Dictionary<string, string>>();
    private static string sLanguage = DefaultLanguage;

    public static string language
    {
        get { return sLanguage; }
        set
        {
            if (string.IsNullOrEmpty(value) || value == sLanguage)
            {
                return;
            }
            sLanguage = value;
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (t.parent == null)
                {
                    t.BroadcastMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public static string Get(string key)
    {
        Dictionary<string, string> table;
        string text;
        if (key != null && sTables.TryGetValue(sLanguage, out table) && table.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    // Host: sets (replaces) the table of one language.
    public static void Set(string languageName, IDictionary<string, string> table)
    {
        sTables[languageName] = new Dictionary<string, string>(table);
    }

    // Host: loads NGUI's CSV layout: a header "KEY,Language1,Language2,...", then one line per key. Fields may be
    // quoted ("" is a quote inside), and a quoted field may hold commas and line breaks.
    public static void LoadCsv(string csv)
    {
        List<List<string>> rows = ParseCsv(csv);
        if (rows.Count == 0)
        {
            return;
        }
        List<string> header = rows[0];
        for (int col = 1; col < header.Count; col++)
        {
            Dictionary<string, string> table;
            if (!sTables.TryGetValue(header[col], out table))
            {
                table = new Dictionary<string, string>();
                sTables[header[col]] = table;
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count > col && row[0].Length > 0)
                {
                    table[row[0]] = row[col];
                }
            }
        }
    }

    // Host: forgets every table and goes back to English, for a fresh run.
    public static void Clear()
    {
        sTables.Clear();
        sLanguage = DefaultLanguage;
    }

    // The game's own edit: the system's language as an InterfaceLanguage value (dynamic, so the game's
    // "Language = Localization.GetSystemDefaultLanguage();" compiles and assigns it).
    public static dynamic GetSystemDefaultLanguage()
    {
        Type enumType = null;
        foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            enumType = assembly.GetType("InterfaceLanguage", false);
            if (enumType != null && enumType.IsEnum)
            {
                break;
            }
            enumType = null;
        }
        if (enumType == null)
        {
            throw new InvalidOperationException("Localization: the InterfaceLanguage enum is not loaded");
        }
        string systemName = CultureInfo.CurrentUICulture.EnglishName;
        int bracket = systemName.IndexOf(" (", StringComparison.Ordinal);
        if (bracket >= 0)
        {
            systemName = systemName.Substring(0, bracket);
        }
        object found;
        if (Enum.TryParse(enumType, systemName, true, out found) && Enum.IsDefined(enumType, found))
        {
            return found;
        }
        if (Enum.TryParse(enumType, DefaultLanguage, true, out found))
        {
            return found;
        }
        return Enum.ToObject(enumType, 0);
    }

    private static List<List<string>> ParseCsv(string csv)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < csv.Length; i++)
        {
            char c = csv[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"') { field.Append('"'); i++; }
                else if (c == '"') { quoted = false; }
                else { field.Append(c); }
            }
            else if (c == '"') { quoted = true; }
            else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < csv.Length && csv[i + 1] == '\n') { i++; }
                row.Add(field.ToString()); field.Clear();
                if (row.Count > 1 || row[0].Length > 0) { rows.Add(row); }
                row = new List<string>();
            }
            else { field.Append(c); }
        }
        row.Add(field.ToString());
        if (row.Count > 1 || row[0].Length > 0) { rows.Add(row); }
        return rows;
    }
}
