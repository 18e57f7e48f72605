// The main scene's platform part: the services ServiceLoader starts for the platform (prefabs), the platform
// overlay with the controller-disconnect overlay and the modal dialogs, and the leaderboard backends.
using System.Collections.Generic;
using UnityEngine;

public static partial class MainScene
{
    public static PlatformOverlayController Overlay;
    public static DialogController Dialogs;

    /// <summary>
    /// Called from BuildManagers after the presentation objects and before the saving initializer.
    /// It fills the loader's per-platform lists, puts the three leaderboard backends on one object,
    /// and builds the PlatformOverlay root holding the dialogs, the console overlay and the
    /// controller-disconnect overlay.
    /// </summary>
    private static void BuildServices(GameObject managers)
    {
        ServiceLoader loader = Add<ServiceLoader>(managers, "Services");
        // The lists hold prefabs built by Prefab<T>, not live scene objects; the PS3 and Wii U
        // lists are empty, not null.
        loader.StandaloneServices = new List<GameObject> { Prefab<ParseExtraInitialize>("ParseServices") };
        loader.PS4Services = new List<GameObject> { Prefab<NPPrep>("NPPrep"), Prefab<PSUser>("PSUser") };
        loader.PS3Services = new List<GameObject>();
        loader.WiiUServices = new List<GameObject>();
        // The suspend and resume commands find XboxOneStarwhalPLM by type, so they throw until
        // this prefab has been instantiated.
        loader.XboxOneServices = new List<GameObject> { Prefab<XboxOnePrep>("XboxOnePrep"), Prefab<XboxOneStarwhalPLM>("XboxOnePLM") };

        LeaderboardManager leaderboards = Add<LeaderboardManager>(managers, "Leaderboards");
        // All three backends are added whatever the platform, on the manager's own GameObject.
        Set(leaderboards, "_SteamLeaderboard", leaderboards.gameObject.AddComponent<SteamLeaderboard>());
        Set(leaderboards, "_PSLeaderboard", leaderboards.gameObject.AddComponent<PSLeaderboard>());
        Set(leaderboards, "_XBOLeaderboard", leaderboards.gameObject.AddComponent<XboxOneLeaderboard>());

        GameObject overlay = Child(null, "PlatformOverlay");
        Dialogs = Add<DialogController>(overlay, "Dialogs");
        // The linker lets Yes (y 0) and No (y -1) link as menu items; Yes is the default.
        YesNoDialog yesNo = Dialog<YesNoDialog>(Dialogs.gameObject, "YesNoDialog");
        yesNo.gameObject.AddComponent<MenuItemLinker>();
        MenuItemBase yes = Item(yesNo.gameObject, "Yes", 0);
        Set(yesNo, "_YesButton", yes);
        Set(yesNo, "_NoButton", Item(yesNo.gameObject, "No", -1));
        Set(yesNo, "_DefaultItem", yes);
        OkDialog ok = Dialog<OkDialog>(Dialogs.gameObject, "OkDialog");
        MenuItemBase okItem = Item(ok.gameObject, "Ok", 0);
        Set(ok, "_OkButton", okItem);
        Set(ok, "_DefaultItem", okItem);
        Set(Dialogs, "_YesNoDialog", yesNo);
        Set(Dialogs, "_OkDialog", ok);

        Overlay = overlay.AddComponent<PlatformOverlayController>();
        // Each console's player holds only its own overlay (the two would replace each other's dialog mappings).
        if (Platform == CustomRuntimePlatforms.PS4)
        {
            // Set is nested here so that one line both gives the console overlay the dialog
            // controller and hands that overlay to the platform controller.
            Set(Overlay, "_PS4Overlay", Set(overlay.AddComponent<PS4Overlay>(), "_DialogController", Dialogs));
        }
        if (Platform == CustomRuntimePlatforms.XBox)
        {
            Set(Overlay, "_XboxOneOverlay", Set(overlay.AddComponent<XboxOneOverlay>(), "_DialogController", Dialogs));
        }
        ControllerDisconnectOverlay disconnected = Add<ControllerDisconnectOverlay>(overlay, "ControllerDisconnected");
        // One slot per player, Player1 to Player4.
        UIWidget[] slots = new UIWidget[4];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = Add<UISprite>(disconnected.gameObject, "Player" + (i + 1));
        }
        Set(disconnected, "_PlayerDisplays", slots);
        // The overlay starts inactive, so FrontEndStatus lists no slots until it is turned on.
        disconnected.gameObject.SetActive(false);
        Set(overlay.AddComponent<ControllerDisconnectController>(), "_Overlay", disconnected);
    }

    /// <summary>A prefab (no part of the scene until instantiated) carrying a T.</summary>
    public static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        prefab.AddComponent<T>();
        return prefab;
    }

    /// <summary>A modal dialog: its panel (transparent until shown), title and text; the buttons are its items.</summary>
    private static T Dialog<T>(GameObject parent, string name) where T : ModalDialog
    {
        GameObject go = Child(parent, name);
        // PlatformState treats a dialog as shown when this panel's alpha is above zero.
        go.AddComponent<UIPanel>();
        T dialog = go.AddComponent<T>();
        // Title is the first label added, so PlatformState's first-label lookup reports the
        // dialog's title.
        Set(dialog, "_Title", Label(go, "Title"));
        Set(dialog, "_ConfirmationText", Label(go, "Text"));
        return dialog;
    }
}
