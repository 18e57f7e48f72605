// The start shared by the tests: a new game in this process as a new process would have it, and the command lines
// the example reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

internal static class Game
{
    /// <summary>The game's static fields (not constant, not read-only) with their values at the start of the process.</summary>
    private static readonly List<KeyValuePair<FieldInfo, object>> initial = new List<KeyValuePair<FieldInfo, object>>();

    /// <summary>Before any test runs: each static field of the game's types as the type's initializer left it.</summary>
    [ModuleInitializer]
    internal static void TakeInitialState()
    {
        foreach (Type type in typeof(Player).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsInitOnly && !field.IsLiteral)
                {
                    initial.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                }
            }
        }
    }

    /// <summary>
    /// A new run of the program on the platform (data folder: dataPath, else a fresh one), with the game's static
    /// state as a new process has it: the engine's objects go with the engine's reset, but the game's statics outlive
    /// them (its events would still call the last game's objects, the joined controls, the overlay, the round records
    /// and the leaderboard of the last platform would stay). Each takes its initial value again; an empty collection
    /// (a Count of 0: a list, a dictionary, the random level bag) is a new one.
    /// </summary>
    public static void Start(CustomRuntimePlatforms platform, string dataPath = null)
    {
        foreach (KeyValuePair<FieldInfo, object> field in initial)
        {
            PropertyInfo count = field.Value == null ? null : field.Value.GetType().GetProperty("Count");
            bool renew = count != null && Equals(count.GetValue(field.Value), 0) && field.Value.GetType().GetConstructor(Type.EmptyTypes) != null;
            field.Key.SetValue(null, renew ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        }
        GameHost.Start(platform, dataPath);
        EngineHost.LogToStdout = false;
    }

    /// <summary>Runs command lines as the example reads them: wait, hold, trigger, untrigger, collide, or a key/button press.</summary>
    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "wait": GameHost.RunFrames(int.Parse(w[1])); break;
                case "hold": GameHost.Hold(w[1], int.Parse(w[2])); break;
                case "trigger": GameHost.Trigger(GameHost.Find(w[1]), GameHost.Find(w[2]), true); GameHost.RunFrame(); break;
                case "untrigger": GameHost.Trigger(GameHost.Find(w[1]), GameHost.Find(w[2]), false); GameHost.RunFrame(); break;
                case "collide": GameHost.Collide(GameHost.Find(w[1]), GameHost.Find(w[2]), new Vector3(10, 0, 0)); GameHost.RunFrame(); break;
                default: GameHost.Press(w[0]); break;
            }
        }
    }
}
