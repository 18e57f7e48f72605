// The main scene's front end: the managers outside the ScreenManager, and the boot, splash, title, options,
// credits and engagement screens with the dialogs the boot reaches.
using System.Collections.Generic;
using UnityEngine;

public static partial class MainScene
{
    public static TitleScreen Title;
    public static OptionsScreen Options;
    public static CreditsScreen Credits;
    public static GameObject CreditsPanel;

    /// <summary>The main camera (Camera.main); the versus area adds its CameraController.</summary>
    public static Camera MainCamera;

    /// <summary>The colours and teams the lobbies hand out; the versus area sets its _PlayerSelectScreen.</summary>
    public static PlayerColorContainer Colors;

    /// <summary>The title menu's items by name (Versus, Challenge, Options, Credits, Quit), for areas to link.</summary>
    public static readonly Dictionary<string, MenuItemBase> TitleItems = new Dictionary<string, MenuItemBase>();

    private static void BuildManagers(GameObject managers, CustomRuntimePlatforms platform)
    {
        // First, so every Awake after it reads the platform chosen for this run.
        Set(managers.AddComponent<PlatformController>(), "_DebugPlatform", platform);

        BuildPresentation(managers);
        BuildServices(managers);
        Set(managers.AddComponent<UserSavingInitializer>(), "savingIcon", Child(managers, "SavingIcon"));

        // The challenge levels' table: the Standalone save reads every level's name at load.
        XmlLevelStorage levelStorage = managers.AddComponent<XmlLevelStorage>();
        levelStorage.serializedLevelsDB = Resources.Load("ChallengeMode/SerializedLevelsDB") as TextAsset;
        Set(managers.AddComponent<ChallengeLevelManager>(), "XMLController", levelStorage);

        // Each platform's ids of the achievements (scene data; here platform n's are n*100 + the achievement's number).
        CustomRuntimePlatforms[] platforms = { CustomRuntimePlatforms.Standalone, CustomRuntimePlatforms.PS3, CustomRuntimePlatforms.PS4,
            CustomRuntimePlatforms.XBox, CustomRuntimePlatforms.Wii };
        for (int i = 0; i < platforms.Length; i++)
        {
            List<AchievementIDMapping> ids = new List<AchievementIDMapping>();
            foreach (AchievementName achievement in System.Enum.GetValues(typeof(AchievementName)))
            {
                ids.Add(new AchievementIDMapping { achievement = achievement, achievementID = (i + 1) * 100 + (int)achievement });
            }
            AchievementMapper mapper = Add<AchievementMapper>(managers, "Achievements" + platforms[i]);
            Set(mapper, "platform", platforms[i]);
            Set(mapper, "achievementIDs", ids);
        }

        // Thrust is scaled by fixedDeltaTime x TimestepMultipler, 1.2 at any step; a force area's push by deltaTime x
        // this offset, which at 1/60 s gives the same 1.2 with 72.
        TimeStepGroup step = new TimeStepGroup { TimeStep = 1f / 60f, TimeOffsetForForceArea = 72f };
        Set(managers.AddComponent<TimeController>(), "_TimeSteps", new List<PlatformTimeStep>
        {
            new PlatformTimeStep
            {
                Platforms = CustomRuntimePlatforms.Standalone | CustomRuntimePlatforms.Wii | CustomRuntimePlatforms.PS3 |
                    CustomRuntimePlatforms.PS4 | CustomRuntimePlatforms.XBox,
                TimeStepVersus = step,
                TimeStepChallengeMode = step
            }
        });
    }

    /// <summary>The sound effects the menus play, as blank clips; other names stay silent (SFXManager skips them).</summary>
    public static readonly List<string> SoundEffects = new List<string>
    {
        "SFX_UISelectOption", "SFX_UI_Screenswap", "SFX_UI_Paintstroke", "SFX_UIclick"
    };

    /// <summary>How many backgrounds (one per world; the title shows the first).</summary>
    public static int BackgroundCount = 4;

    /// <summary>Audio, music, sound effects, the full-screen fade and the backgrounds.</summary>
    private static void BuildPresentation(GameObject managers)
    {
        Add<AudioContainer>(null, "AudioContainer");

        MusicScriptableObject tracks = new MusicScriptableObject();
        MusicInfo[] music = new MusicInfo[2];
        for (int i = 0; i < music.Length; i++)
        {
            // Each blank track is in every playlist.
            music[i] = new MusicInfo { trackName = "Track" + i, composerName = "", musicClip = new AudioClip { name = "Track" + i, length = 120f },
                playlistType = (MusicPlaylistType)~0 };
        }
        Set(tracks, "musicTracks", music);
        Set(managers.AddComponent<MusicPlayer>(), "trackList", tracks);

        List<SFXInfo> clips = new List<SFXInfo>();
        foreach (string name in SoundEffects)
        {
            clips.Add(new SFXInfo { _ClipName = name, _Clip = new AudioClip { name = name, length = 0.3f } });
        }
        Set(managers.AddComponent<SFXManager>(), "_SFXClips", clips.ToArray());

        // Seven player colours, and four teams of three shades each.
        Colors = managers.AddComponent<PlayerColorContainer>();
        List<PlayerColors> colors = new List<PlayerColors>();
        foreach (Color body in new[] { new Color(1f, 0f, 1f), new Color(0f, 1f, 1f), Color.yellow, Color.green, new Color(1f, 0.5f, 0f), Color.red, Color.blue })
        {
            colors.Add(Paint(body));
        }
        Set(Colors, "_PlayerColors", colors);
        List<TeamColors> teams = new List<TeamColors>();
        Color[] teamBodies = { Color.red, Color.blue, Color.green, Color.yellow };
        for (int team = 0; team < teamBodies.Length; team++)
        {
            TeamColors teamColors = new TeamColors { _TeamColor = TeamColor.Red + team };
            for (int shade = 0; shade < 3; shade++)
            {
                float f = 1f - 0.2f * shade;
                teamColors._PlayerColors.Add(Paint(new Color(teamBodies[team].r * f, teamBodies[team].g * f, teamBodies[team].b * f)));
            }
            teams.Add(teamColors);
        }
        Set(Colors, "_TeamColors", teams);

        MainCamera = Add<Camera>(null, "Main Camera");
        MainCamera.tag = "MainCamera";

        GameObject fade = Child(null, "TransitionEffect");
        fade.AddComponent<UITexture>().material = new Material();
        TransitionEffectScreen transition = fade.AddComponent<TransitionEffectScreen>();
        transition.timeToTransition = 0.5f;
        transition.loadingObject = Child(fade, "Loading");

        GameObject backgrounds = Child(null, "Backgrounds");
        BackgroundInfo[] infos = new BackgroundInfo[BackgroundCount];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i] = Add<BackgroundInfo>(backgrounds, "Background" + i);
            infos[i].gameObject.SetActive(false);
        }
        Set(backgrounds.AddComponent<BackgroundManager>(), "_Backgrounds", infos);
    }

    private static PlayerColors Paint(Color body)
    {
        return new PlayerColors { bodyColor = body, heartColor = body, altColor = body, highlightedFontColor = body, statusBarColor = body };
    }

    private static void BuildFrontEnd(GameObject screens)
    {
        Screen<Bootstate>(screens, "Boot");

        SplashScreenController splash = Screen<SplashScreenController>(screens, "Splash");
        Set(splash, "controllerSprite", Child(splash.gameObject, "ControllerSprite"));

        Title = Screen<TitleScreen>(screens, "Title");
        Title.breakfallLogo = Child(Title.gameObject, "Logo");
        Title.MenuBackground = Child(Title.gameObject, "MenuBackground");
        Title.MainMenuContainerObject = Child(Title.gameObject, "MainMenu");
        GameObject titleMenu = Child(Title.MainMenuContainerObject, "Items");
        titleMenu.AddComponent<MenuItemLinker>();
        string[] titleItems = { "Versus", "Challenge", "Options", "Credits", "Quit" };
        for (int i = 0; i < titleItems.Length; i++)
        {
            TitleItems[titleItems[i]] = Item(titleMenu, titleItems[i], -i);
        }
        TitleItems["Quit"].gameObject.AddComponent<QuitMenuItem>();

        BuildOptions(screens);
        Changer(TitleItems["Options"].gameObject, Options, Title);

        Credits = Screen<CreditsScreen>(screens, "Credits");
        Set(Credits, "creditsPanel", CreditsPanel = Child(Credits.gameObject, "CreditsPanel"));
        Set(Credits, "moveSpeed", 100f);
        BackChanger(Credits, Title);
        Changer(TitleItems["Credits"].gameObject, Credits, Title);

        if (Platform == CustomRuntimePlatforms.XBox)
        {
            Screen<EngagementScreen>(screens, "Engagement");
        }

        Program.Commands["fe"] = words => System.Console.WriteLine(FrontEndStatus());
    }

    /// <summary>
    /// The front end as the "fe" command prints it: the screen and its selected item, the options, the music and
    /// ambience, the sound effects playing, the saved stats, the overlay, the screen mode and the Options items.
    /// </summary>
    public static string FrontEndStatus()
    {
        string selected = "-";
        foreach (BaseMenuScreen screen in Screens.GetComponentsInChildren<BaseMenuScreen>(true))
        {
            if (screen.GetType().Name == Screens.GetCurrentStateName() && screen.SelectedMenuItem != null)
            {
                selected = screen.SelectedMenuItem.name;
            }
        }
        string ui = "";
        foreach (UIToggle toggle in Options.GetComponentsInChildren<UIToggle>(true))
        {
            ui += toggle.transform.parent.name + " " + toggle.value + ", ";
        }
        foreach (UILabel label in Options.GetComponentsInChildren<UILabel>(true))
        {
            if (label.name == "Value")
            {
                ui += label.transform.parent.name + " '" + label.text + "', ";
            }
        }
        foreach (VolumeMenuItem volume in Options.GetComponentsInChildren<VolumeMenuItem>(true))
        {
            ui += volume.name + " bars " + System.Array.FindAll(volume.GetComponentsInChildren<VolumeBar>(true), bar => bar.IsEnabled).Length + ", ";
        }
        string overlay = "";
        foreach (ControllerDisconnectOverlay disconnected in Object.FindObjectsOfType<ControllerDisconnectOverlay>())
        {
            foreach (UIWidget slot in disconnected.GetComponentsInChildren<UIWidget>())
            {
                overlay += " " + slot.name + " shown";
            }
        }
        foreach (Player player in PlayerManager.ActivePlayers)
        {
            overlay += " " + player.name + (player.LockControls ? " locked" : " free");
        }
        string stats = "";
        if (UserSaving.GameSaveData != null)
        {
            foreach (KeyValuePair<int, int> stat in UserSaving.GameSaveData.Stats)
            {
                stats += " " + (StatName)stat.Key + " " + stat.Value;
            }
        }
        AudioContainer audio = (AudioContainer)Object.FindObjectOfType(typeof(AudioContainer));
        DualAudioSource music = audio._AmbientAudioSourceTwo, ambience = audio._AmbientAudioSourceOne;
        string effects = "";
        foreach (FXAudioSource fx in audio.FXAudioSources)
        {
            if (fx.IsPlaying)
            {
                effects += " " + fx.CurrentAudioSource.Clip.name + " at " + fx.CurrentAudioSource.Volume.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "screen {0}, selected {1}\noptions: pause {2}, slowmo {3}, shake {4}, effects {5}, fullscreen {6}, xinput {7}, " +
            "hud {8}, language {9}, ghost alpha {10}, music {11}, sfx {12}\nmusic {13} at {14} (playing {15}), ambience {16} at {17}, effects playing:{26}\n" +
            "saved stats:{25}\noverlay {18}{24}, screen {19}x{20} full {21}, credits panel at y {23}\noptions screen: {22}",
            Screens.GetCurrentStateName(), selected, GameOptions.AllowPause, GameOptions.AllowSlowMo, GameOptions.AllowCameraShake,
            GameOptions.AllowScreenEffects, GameOptions.IsFullScreen, GameOptions.EnableXInput, GameOptions.InGameGUILayout,
            GameOptions.Language, GameOptions.GhostAlpha, GameOptions.MusicVolume, GameOptions.SFXVolume,
            music.Clip == null ? "-" : music.Clip.name, music.Volume, music.IsPlaying, ambience.Clip == null ? "-" : ambience.Clip.name,
            ambience.Volume, PlatformOverlayController.IsOverlayOn, UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.fullScreen, ui.TrimEnd(',', ' '),
            CreditsPanel.transform.localPosition.y, overlay, stats, effects);
    }

    /// <summary>
    /// Options: a Game panel (pause allowed, slow motion, camera shake, ghost transparency), a Display panel
    /// (full screen, screen effects, HUD layout, language, and on Windows the resolution list), a Sound panel
    /// (music, effects) and a Controls panel (XInput). The toggles and the slider report through their onChange.
    /// </summary>
    private static void BuildOptions(GameObject screens)
    {
        Options = Screen<OptionsScreen>(screens, "Options");
        GameObject tabs = Child(Options.gameObject, "Tabs");

        GameObject game = Panel(Options, tabs, "Game");
        Set(Options, "_AllowPauseToggle", Toggle(Options, game, "AllowPause", 0, "AllowPauseToggled"));
        Set(Options, "_AllowSlowmoToggle", Toggle(Options, game, "AllowSlowmo", -1, "AllowSlowmoToggled"));
        Set(Options, "_AllowCameraShakeToggle", Toggle(Options, game, "AllowCameraShake", -2, "AllowCameraShakeToggled"));
        MenuItemBase ghost = Item(game, "GhostTransparency", -3);
        UISlider slider = Add<UISlider>(ghost.gameObject, "Slider");
        GhostTransparencySelector ghostSelector = ghost.gameObject.AddComponent<GhostTransparencySelector>();
        Set(ghostSelector, "_Slider", slider);
        Set(ghostSelector, "_AlphaDisplayLabel", Label(ghost.gameObject, "Value"));
        slider.onChange.Add(new EventDelegate(ghostSelector, "SliderValueChanged"));
        Set(Options, "_GhostTransparency", ghostSelector);

        GameObject display = Panel(Options, tabs, "Display");
        Set(Options, "_FullScreenToggle", Toggle(Options, display, "FullScreen", 0, "FullScreenToggled"));
        Set(Options, "_EffectEnabledToggle", Toggle(Options, display, "ScreenEffects", -1, "EffectsEnabledToggled"));
        Set(Options, "_GUISelector", Selector<GuiLayoutSelector>(display, "HudLayout", -2));
        Set(Options, "_LanguageSelector", Selector<LanguageSelector>(display, "Language", -3));
        MenuItemBase resolution = Item(display, "Resolution", -4);
        resolution.gameObject.AddComponent<WindowsOnlyItem>();
        ResolutionPopup popup = resolution.gameObject.AddComponent<ResolutionPopup>();
        UILabel resolutionLabel = Label(resolution.gameObject, "Value");
        Set(popup, "_ResolutionLabel", resolutionLabel);
        ResolutionMenu resolutionMenu = ResolutionList(Options, resolutionLabel);
        Set(popup, "_ResolutionMenu", resolutionMenu);

        GameObject sound = Panel(Options, tabs, "Sound");
        Volume(sound, "Music", 0, VolumeItemType.Music);
        Volume(sound, "SFX", -1, VolumeItemType.SFX);

        GameObject controls = Panel(Options, tabs, "Controls");
        Set(Options, "_XInputEnabledToggle", Toggle(Options, controls, "XInput", 0, "EnableXInputToggled"));
        Set(Options, "_InputManager", controls.AddComponent<InControl.InControlManager>());

        // The first panel shows; R (E on the keyboard) turns to the next.
        OptionsPanel[] panels = Options.GetComponentsInChildren<OptionsPanel>(true);
        for (int i = 1; i < panels.Length; i++)
        {
            panels[i].gameObject.SetActive(false);
        }
        Set(Options, "_OptionPanels", panels);

        // Back: the screen's own ExitStatePressed goes to the title; this changer plays the transition, and the
        // resolution list turns it off while it is open.
        Set(resolutionMenu, "_OptonsStateChanger", BackChanger(Options, Title));
    }

    /// <summary>
    /// The list of screen resolutions the resolution item opens (hidden until then): one item per resolution,
    /// cloned from a template, in a scrolling list.
    /// </summary>
    private static ResolutionMenu ResolutionList(OptionsScreen options, UILabel currentLabel)
    {
        GameObject go = Child(options.gameObject, "ResolutionMenu");
        go.SetActive(false);
        UIPanel panel = go.AddComponent<UIPanel>();
        GameObject list = Child(go, "List");
        MenuItemLinker linker = list.AddComponent<MenuItemLinker>();
        ScrollableList scrollable = list.AddComponent<ScrollableList>();
        Set(scrollable, "_ScrollingPanel", panel);
        Set(scrollable, "ListItemMoveSpeed", 10f);
        MenuItemBase template = Item(list, "ResolutionItem", 0);
        template.gameObject.AddComponent<ScrollableItem>();
        Set(template.gameObject.AddComponent<ResolutionMenuItem>(), "_ResolutionLabel", template.GetComponentsInChildren<UILabel>(true)[0]);
        MenuGenerator generator = go.AddComponent<MenuGenerator>();
        Set(generator, "menuItemObject", template.gameObject);
        Set(generator, "_MenuLinker", linker);

        ResolutionMenu menu = go.AddComponent<ResolutionMenu>();
        Set(menu, "_MenuGenerator", generator);
        Set(menu, "_MenuLinker", linker);
        Set(menu, "_ScrollableList", scrollable);
        Set(menu, "_CurrentResolutionLabel", currentLabel);
        return menu;
    }

    private static GameObject Panel(OptionsScreen options, GameObject tabs, string name)
    {
        GameObject panel = Child(options.gameObject, name + "Panel");
        panel.AddComponent<MenuItemLinker>();
        Set(panel.AddComponent<OptionsPanel>(), "_PanelLabel", Label(tabs, name, name));
        return panel;
    }

    /// <summary>An on/off item: A flips its UIToggle (ToggleChanger), whose onChange calls the screen's method.</summary>
    private static UIToggle Toggle(OptionsScreen options, GameObject panel, string name, float y, string onChange)
    {
        MenuItemBase item = Item(panel, name, y);
        item.gameObject.AddComponent<ToggleChanger>();
        UIToggle toggle = Add<UIToggle>(item.gameObject, "Check");
        toggle.onChange.Add(new EventDelegate(options, onChange));
        return toggle;
    }

    /// <summary>A left/right selector item with its arrows and value label.</summary>
    private static T Selector<T>(GameObject panel, string name, float y) where T : HorizontalEnumSelector
    {
        MenuItemBase item = Item(panel, name, y);
        T selector = item.gameObject.AddComponent<T>();
        Set(selector, "_LeftArrow", Add<UISprite>(item.gameObject, "LeftArrow").gameObject);
        Set(selector, "_RightArrow", Add<UISprite>(item.gameObject, "RightArrow").gameObject);
        Set(selector, "_DisplayLabel", Label(item.gameObject, "Value"));
        return selector;
    }

    /// <summary>A volume item of ten bars, named so that they sort in order.</summary>
    private static void Volume(GameObject panel, string name, float y, VolumeItemType type)
    {
        MenuItemBase item = Item(panel, name, y);
        for (int i = 0; i < 10; i++)
        {
            VolumeBar bar = Add<VolumeBar>(item.gameObject, "Bar" + i);
            Set(bar, "_BackdropSprite", Add<UISprite>(bar.gameObject, "Backdrop"));
            Set(bar, "_ForegroundSprite", Add<UISprite>(bar.gameObject, "Foreground"));
        }
        Set(item.gameObject.AddComponent<VolumeMenuItem>(), "volumeType", type);
    }
}
