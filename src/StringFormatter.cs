/*
 * String helpers for removing chosen characters and for formatting game times as seconds with
 * fractional digits, adding minutes only when there are any.
 */
using UnityEngine;
using System;
using System.Text;

public static class StringFormatter {

    /// <summary>
    /// Keeps each character that matches none of charactersToRemove; with no characters given, the
    /// string is copied unchanged.
    /// </summary>
    public static string StripCharacters(this string sourceString, params char[] charactersToRemove)
    {
        var stringBuilder = new StringBuilder();
        foreach(var character in sourceString)
        {
            var writeOut =  true;
            foreach(var charToRemove in charactersToRemove)
            {
                if(character == charToRemove)
                {
                    writeOut = false;
                    break;
                }
            }
            if(writeOut)
            {
                stringBuilder.Append(character);
            }
        }
        return stringBuilder.ToString();
    }

    public static string FormatGameTime(float timeInSeconds)
    {
        // Rounds to whole milliseconds first. For example, 62.5 seconds becomes 62500 ms, which
        // has a non-zero minute and prints as "1:02.500".
        TimeSpan ts = TimeSpan.FromMilliseconds(Math.Round(timeInSeconds * 1000d));
        return FormatGameTime(ts);
    }
    
    public static string FormatGameTimeLessMillseconds(float timeInSeconds)
    {
        TimeSpan ts = TimeSpan.FromMilliseconds(Math.Round(timeInSeconds * 1000d));
        return FormatGameTimeLessMillseconds(ts);
    }
    

    public static string FormatGameTime(TimeSpan time)
    {
        return String.Format(CreateFormatter(time, "{3:D3}"),
            time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
    }

    public static string FormatGameTimeLessMillseconds(TimeSpan time)
    {
        // Hundredths of a second. Example: 5.05 seconds gives "05.05".
        return String.Format(CreateFormatter(time, "{3:D2}"),
            time.Hours, time.Minutes, time.Seconds, time.Milliseconds / 10);
    }

    private static string CreateFormatter(TimeSpan time, string millisecondFormatter)
    {
        StringBuilder sb = new StringBuilder();
        // Minutes appear only when non-zero, and hours never do. D1 is a minimum width, so 12
        // minutes still prints as 12.
        if (time.Minutes > 0)
        {
            sb.Append("{1:D1}");
            sb.Append(":");
        }
        sb.Append("{2:D2}");
        sb.Append(".");
        sb.Append(millisecondFormatter);
        return sb.ToString();
    }
}
