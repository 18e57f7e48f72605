/*
 * Chooses a platform from the process command line: each argument is passed through
 * StringFormatter.StripCharacters with '-' and lowercased, the first one equal to a known console
 * name decides, and Standalone is returned when none does.
 */
using UnityEngine;
using System;

public class EnvironmentVariableChecker : MonoBehaviour
{
    public static CustomRuntimePlatforms GetPlatformFromCommandLine()
    {
        String[] arguments = Environment.GetCommandLineArgs();
        foreach (String arg in arguments)
        {
            string platformString = StringFormatter.StripCharacters(arg, new[] { '-' }).ToLower();
            switch (platformString)
            {
                case "xbox":
                    return CustomRuntimePlatforms.XBox;

                case "wii":
                    return CustomRuntimePlatforms.Wii;

                case "ps3":
                    return CustomRuntimePlatforms.PS3;

                case "ps4":
                    return CustomRuntimePlatforms.PS4;

                default:
                    continue;
            }
        }
        return CustomRuntimePlatforms.Standalone;
    }
}
