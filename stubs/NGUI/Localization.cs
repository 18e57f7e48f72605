// Stand-in for NGUI's Localization: no text table ships with the game, so Get answers the key itself.
// Changing the language sends "OnLocalize" through every active object, as NGUI does, so UILocalize and the
// game's own receivers relabel. GetSystemDefaultLanguage is the game's own addition: it answers the system's
// language as the game's InterfaceLanguage enum (looked up by name, since this project cannot name the game's
// types), else its English member.
using System;
using System.Globalization;
using UnityEngine;

public static class Localization
{
    private const string DefaultLanguage = "English";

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
        return key;
    }

    // Host: goes back to English, for a fresh run.
    public static void Clear()
    {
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
}
