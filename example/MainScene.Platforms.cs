// The main scene's platform objects that the services part leaves (MainScene.Services.cs holds the service prefabs,
// the overlays and the dialogs; the versus part the lobby's WiiUReadyUp): the Steam user-name label on the title.
// And the commands that play what the platform does on its own: the Steam overlay, PSN/Xbox Live sign-in and
// sign-out, the connection, the Xbox One's suspend and resume; `platform` prints the platform's state (with the
// achievements and stats the platform keeps), and `xmllevel FILE` builds a level from its XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ConsoleUtils;
using Sony;
using UnityEngine;

public static partial class MainScene
{
    public static SteamUsernameLabel SteamName;

    static partial void AddPlatforms()
    {
        Areas.Add(BuildPlatforms);
        Program.Commands["overlay"] = words => SteamClient().SetOverlayActive(On(words));
        Program.Commands["signin"] = words =>
        {
            if (Platform == CustomRuntimePlatforms.XBox)
            {
                int id = int.Parse(words[1], CultureInfo.InvariantCulture);
                XboxOneHost.SignIn(id, words[2], (1000000000000000L + id).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                PS4Host.SignIn();
            }
        };
        Program.Commands["signout"] = words =>
        {
            if (Platform == CustomRuntimePlatforms.XBox)
            {
                XboxOneHost.SignOut(words.Length > 1 ? int.Parse(words[1], CultureInfo.InvariantCulture) : XboxOnePrep.ActiveUserID);
            }
            else
            {
                PS4Host.SignOut();
            }
        };
        Program.Commands["online"] = words =>
        {
            if (Platform == CustomRuntimePlatforms.XBox)
            {
                XboxOneHost.SetOnlineState(On(words) ? XboxOneOnlineState.Online : XboxOneOnlineState.Offline);
            }
            else
            {
                PS4Host.SetConnection(On(words));
            }
        };
        // The console's process lifetime events, delivered to the PLM object as the console would.
        Program.Commands["suspend"] = words => Plm().SendMessage("Suspending", null, SendMessageOptions.RequireReceiver);
        Program.Commands["resume"] = words => Plm().SendMessage("Resuming", double.Parse(words[1], CultureInfo.InvariantCulture), SendMessageOptions.RequireReceiver);
        Program.Commands["platform"] = words => Console.WriteLine(PlatformState());
        Program.Commands["xmllevel"] = words => BuildXmlLevel(words[1]);
    }

    /// <summary>On Standalone, the title shows the name of the machine's Steam user (its id is the label's scene data).</summary>
    private static void BuildPlatforms(GameObject screens)
    {
        if (Platform == CustomRuntimePlatforms.Standalone)
        {
            SteamName = Label(Title.gameObject, "SteamUsername").gameObject.AddComponent<SteamUsernameLabel>();
            Set(SteamName, "steamID", SteamUser.GetThisUserID());
        }
    }

    /// <summary>
    /// A level built from its XML (LevelXMLInfo) by CreateLevelFromXML, as the editor tool's levels are: no scene of
    /// the game holds one, so the command builds it beside the main scene and prints its blocks.
    /// </summary>
    private static void BuildXmlLevel(string file)
    {
        string resources = EngineHost.ResourcesPath;
        EngineHost.ResourcesPath = Path.GetDirectoryName(Path.GetFullPath(file));
        TextAsset xml = Resources.Load(Path.GetFileNameWithoutExtension(file)) as TextAsset;
        EngineHost.ResourcesPath = resources;
        if (xml == null)
        {
            throw new ArgumentException("no file " + file);
        }
        CreateLevelFromXML level = null;
        EngineHost.BuildScene(() =>
        {
            level = new GameObject("XmlLevel").AddComponent<CreateLevelFromXML>();
            level._Block = EngineHost.CreatePrefab("Block");
            level._Corner = EngineHost.CreatePrefab("RoundedCorner");
            level._Nub = EngineHost.CreatePrefab("RoundedNub");
            level._LevelXML = xml;
        });
        foreach (Transform block in level.transform)
        {
            Console.WriteLine("XmlLevel: " + block.name + " at " + block.position + ", rotated " + block.rotation.eulerAngles);
        }
    }

    private static bool On(string[] words)
    {
        if (words.Length < 2 || (words[1] != "on" && words[1] != "off"))
        {
            throw new ArgumentException(words[0] + " takes on or off");
        }
        return words[1] == "on";
    }

    private static ManagedSteam.Steam SteamClient()
    {
        if (Steamworks.SteamInterface == null)
        {
            throw new ArgumentException("Steam is not running");
        }
        return Steamworks.SteamInterface;
    }

    private static GameObject Plm()
    {
        XboxOneStarwhalPLM plm = UnityEngine.Object.FindObjectOfType<XboxOneStarwhalPLM>();
        if (plm == null)
        {
            throw new ArgumentException("no suspend and resume on this platform");
        }
        return plm.gameObject;
    }

    /// <summary>
    /// One line: the overlay, the platform's user, what each platform's jobs show, the achievements the platform
    /// keeps (Steam's by name, the PS4's trophies and the Xbox One active user's by id) and the stats (Steam's on
    /// Standalone, else the save's).
    /// </summary>
    public static string PlatformState()
    {
        string state = "Platform " + GameHost.Platform + ": overlay " + (PlatformOverlayController.IsOverlayOn ? "on" : "off")
            + ", user " + (StarwhalUser.IsSignedIn ? "signed in" : "signed out") + (StarwhalUser.IsOnline() ? ", online" : ", offline");
        if (PlayerManager.ActivePlayers.Count > 0)
        {
            state += ", players locked " + PlayerManager.ActivePlayers.Count(p => p.LockControls) + "/" + PlayerManager.ActivePlayers.Count;
        }
        switch (GameHost.Platform)
        {
            case CustomRuntimePlatforms.Standalone:
                state += ", name label \"" + (SteamName == null ? "" : SteamName.GetComponent<UILabel>().text) + "\"";
                state += ", achievements [" + (Steamworks.SteamInterface == null ? "" : string.Join(" ", Steamworks.SteamInterface.StoredAchievements)) + "]";
                break;
            case CustomRuntimePlatforms.PS4:
                state += ", profile " + (PSUser.CachedUserProfile == null ? "none" : PSUser.CachedUserProfile.onlineID);
                state += ", trophies [" + string.Join(" ", PS4Host.AwardedTrophies()) + "]";
                break;
            case CustomRuntimePlatforms.XBox:
                state += ", active user " + XboxOnePrep.ActiveUserID;
                state += ", achievements [" + string.Join(" ", Achievements.AchievementsManager.Unlocked(XboxOnePrep.ActiveUserID)) + "]";
                break;
            case CustomRuntimePlatforms.Wii:
                WiiUReadyUp readyUp = UnityEngine.Object.FindObjectOfType<WiiUReadyUp>();
                state += ", GamePad shows " + (WiiUCore.gamePadSource == WiiUCore.tvSource ? "the TV picture" : "its own picture")
                    + (readyUp == null ? "" : readyUp.IsReady ? ", GamePad joined" : ", GamePad not joined");
                break;
        }
        Dictionary<string, int> stats = new Dictionary<string, int>();
        if (GameHost.Platform == CustomRuntimePlatforms.Standalone && Steamworks.SteamInterface != null)
        {
            stats = Steamworks.SteamInterface.StoredStats;
        }
        else if (GameHost.Platform != CustomRuntimePlatforms.Standalone && UserSaving.GameSaveData != null)
        {
            stats = UserSaving.GameSaveData.Stats.ToDictionary(stat => ((StatName)stat.Key).ToString(), stat => stat.Value);
        }
        state += ", stats [" + string.Join(", ", Enum.GetNames(typeof(StatName)).Where(stats.ContainsKey).Select(name => name + " " + stats[name])) + "]";
        foreach (ModalDialog dialog in UnityEngine.Object.FindObjectsOfType<ModalDialog>())
        {
            if (dialog.GetComponent<UIPanel>().alpha > 0f)
            {
                state += ", dialog \"" + dialog.GetComponentsInChildren<UILabel>()[0].text + "\"";
            }
        }
        return state;
    }
}
