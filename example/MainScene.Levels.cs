// The main scene's level side: LevelLoader (which tells the ScreenManager when a versus level is in) and
// LevelManager with the versus levels' list; the levels themselves are built on load (Levels.cs).
using System.Collections.Generic;
using UnityEngine;

public static partial class MainScene
{
    /// <summary>The versus levels offered: (scene name, world, match types); areas may change it before Build.</summary>
    public static readonly List<LevelMetaInformation> VersusLevels = new List<LevelMetaInformation>
    {
        new LevelMetaInformation { Title = "Level_Arena", SceneName = "VS_Arena", WorldCategory = 1, MatchType = (MatchType)0x1FF },
        new LevelMetaInformation { Title = "Level_Caves", SceneName = "VS_Caves", WorldCategory = 2, MatchType = (MatchType)0x1FF },
        new LevelMetaInformation { Title = "Level_Station", SceneName = "VS_Station", WorldCategory = 3, MatchType = (MatchType)0x1FF },
        new LevelMetaInformation { Title = "Level_Reef", SceneName = "VS_Reef", WorldCategory = 4, MatchType = (MatchType)0x1FF }
    };

    private static void BuildLevelManagers(GameObject screens)
    {
        LevelLoader loader = Add<LevelLoader>(null, "LevelLoader");
        Set(loader, "_ScreenManager", screens.GetComponent<ScreenManager>());
        Set(loader, "_GridMaterial", new Material());
        Set(Add<LevelManager>(null, "LevelManager"), "levelInformation", VersusLevels.ToArray());
    }
}
