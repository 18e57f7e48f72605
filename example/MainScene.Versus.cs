// The main scene's versus part: the managers a match runs on (players and their prefab, match types, levels,
// camera, world, effects, results), and the screens from mode select to the post-match menu.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class MainScene
{
    /// <summary>
    /// Filled in by BuildVersus. Status reads Lobby's slots and LevelScreen's items, and the Game
    /// screen gets Modes and LevelScreen.
    /// </summary>
    public static ModeSelect Modes;
    public static PlayerSelect Lobby;
    public static LevelSelect LevelScreen;
    /// <summary>
    /// Set in BuildVersusManagers, which BuildVersus runs before any screen is built. Dummy
    /// instantiates this prefab, so the lobby slots and the podiums can only be built once it
    /// exists.
    /// </summary>
    public static GameObject PlayerPrefab;

    /// <summary>The modes in the carousel, in its order.</summary>
    public static readonly MatchType[] VersusModes =
    {
        MatchType.LastManStanding, MatchType.ScoreAttack, MatchType.Gladiator, MatchType.KingOfTheHill, MatchType.HeartThrob,
        MatchType.HeartDrop, MatchType.BombAttack, MatchType.UFO, MatchType.Ball
    };

    /// <summary>
    /// Registers BuildVersus as an area builder instead of calling it now. It also adds console
    /// commands that drive and read a running match.
    /// </summary>
    static partial void AddVersus()
    {
        Areas.Add(BuildVersus);
        Levels.AddVersusParts();
        // The caves offer only these two modes, so the level list shows the filter by mode.
        VersusLevels[1].MatchType = MatchType.LastManStanding | MatchType.KingOfTheHill;
        // Prints the single line that Status builds. The words are ignored.
        Program.Commands["status"] = words => Console.WriteLine(Status());
        // The pointer of the Heart Drop / Bomb Attack drop player: where it is, and the left button held N frames.
        Program.Commands["pointer"] = words => EngineHost.SetMousePosition(new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0));
        // Holds the left button for N frames, releases it, then runs one more frame so the release
        // is processed. For example, "drag 30" presses, runs 30 frames, releases, and runs frame
        // 31.
        Program.Commands["drag"] = words =>
        {
            EngineHost.SetMouseButton(0, true);
            GameHost.RunFrames(int.Parse(words[1]));
            EngineHost.SetMouseButton(0, false);
            GameHost.RunFrame();
        };
    }

    /// <summary>
    /// The order matters. The timer comes first because the managers, pre-game, game, pause,
    /// results and post-game screens all take it. BuildVersusManagers comes before the screens
    /// because the mode screen looks up the Heart Drop match type, the HUD looks up the Bomb Attack
    /// power meter, and the lobby copies the player prefab, all of which it creates.
    /// </summary>
    private static void BuildVersus(GameObject screens)
    {
        GameTimer timer = Add<GameTimer>(Child(null, "GameTimerRoot"), "GameTimer");
        // Gives the timer blank children for any art references it leaves empty, before the
        // managers and screens store it.
        AutoFill(timer);
        BuildVersusManagers(timer);

        Modes = Screen<ModeSelect>(screens, "ModeSelect");
        Lobby = Screen<PlayerSelect>(screens, "PlayerSelect");
        LevelScreen = Screen<LevelSelect>(screens, "LevelSelect");
        BuildModeSelect();
        BuildLobby();
        BuildLevelSelect();
        // The title's Versus item opens the mode carousel, and Back on the carousel returns to the
        // title.
        Changer(TitleItems["Versus"].gameObject, Modes, Title);
        BackChanger(Modes, Title);
        // Back alone leaves a slot; held, it leaves the lobby.
        BackChanger(Lobby, Modes, StateChangeTrigger.OnDelayExitPress);
        // Back from level select returns to the lobby, so the chain runs title, modes, lobby,
        // levels.
        BackChanger(LevelScreen, Lobby);

        BaseInGameGUI hud = BuildHud();
        // One HUD instance is shared. The spawner, the pre-game state and the game screen each get
        // their own one-element array holding the same IngameGUI.
        Set(Managers.GetComponent<PlayerSpawner>(), "_InGameGUIs", new[] { hud });

        PreGameState pre = Screen<PreGameState>(screens, "PreGame");
        // AutoFill runs before the explicit sets below. It only fills fields that are still empty,
        // and the fields set afterwards replace anything it filled.
        AutoFill(pre);
        Set(pre, "_InGameGUIs", new[] { hud });
        pre.gametimer = timer;
        // Each pierce text is a label that UILocalize fills from a key.
        pre.pierceText = Add<PierceText>(pre.gameObject, "PierceText", p => { p.gameObject.AddComponent<UILabel>(); p.gameObject.AddComponent<UILocalize>(); });
        pre.blastopusPierceText = Add<PierceText>(pre.gameObject, "BlastopusPierceText", p => { p.gameObject.AddComponent<UILabel>(); p.gameObject.AddComponent<UILocalize>(); });
        Set(pre, "_PreRoundVisual", Visual<PreRoundVisual>(pre.gameObject, "PreRound"));

        GameScreen game = Screen<GameScreen>(screens, "Game");
        Set(game, "gameTimer", timer);
        // The game screen reuses the pierce text object made on the pre-game screen, not a copy of
        // it.
        Set(game, "pierceText", pre.pierceText.gameObject);
        Set(game, "_InGameGUIs", new[] { hud });
        Set(game, "_ModeSelect", Modes);
        Set(game, "_LevelSelect", LevelScreen);
        Set(game, "_EndGameVisual", Visual<EndGameVisual>(game.gameObject, "EndGame"));

        BuildPause(screens, timer);
        BuildResults(screens, timer);
    }

    /// <summary>The managers of a match, on the scene's managers object.</summary>
    private static void BuildVersusManagers(GameTimer timer)
    {
        // Every manager sits on the one shared Managers object. Other code finds them there with
        // GetComponent or GetComponentsInChildren.
        GameObject m = Managers;
        m.AddComponent<PlayerOptions>();
        m.AddComponent<PlayerManager>();
        PlayerSpawner spawner = m.AddComponent<PlayerSpawner>();
        // The prefab must exist before any Dummy call, because Dummy instantiates PlayerPrefab.
        PlayerPrefab = BuildPlayerPrefab();
        spawner.playerPrefab = PlayerPrefab;
        Set(spawner, "torqueForce", 300f);
        Set(spawner, "propulsionForce", 900f);
        Set(spawner, "ufoPrefab", BuildUFOPrefab());
        m.AddComponent<RandomLevelSelector>();
        // The calls are nested. The inner Set's result is the object the outer Set writes
        // _MenuBackground to, so both fields land on the same GameResetter.
        Set(Set(m.AddComponent<GameResetter>(), "_GameTimer", timer), "_MenuBackground", Title.MenuBackground);
        m.AddComponent<WorldManager>();
        EffectController effects = m.AddComponent<EffectController>();
        // Each empty GameObject field of the effect controller gets its own blank prefab, named
        // after the field and carrying a particle system.
        AutoFillPrefabs(effects);
        Set(m.AddComponent<CameraController>(), "_Camera", MainCamera);
        m.AddComponent<DebugWorldHelper>();

        Costumes costumes = m.AddComponent<Costumes>();
        // The costume lists each hold one entry, and the rider list is empty. A costume selector
        // cycling through them has a single choice per part.
        Set(costumes, "heads", new List<CostumeData> { new CostumeData("Crown", "head_crown", CostumePartType.Head) });
        Set(costumes, "bodies", new List<CostumeData> { new CostumeData("Stripes", "body_stripes", CostumePartType.Body) });
        Set(costumes, "_Riders", new List<CostumeData>());
        Set(costumes, "_AICostume", new CostumeData("Robot", "head_robot", CostumePartType.Head));

        // The match types sit under their own child of Managers. That is where BuildModeSelect
        // finds the Heart Drop mode and BuildHud finds the bomb power meter, both searching with
        // inactive children included.
        GameObject matchTypes = Child(m, "MatchTypes");
        MatchTypeController controller = matchTypes.AddComponent<MatchTypeController>();
        // Each mode names its HUD display. Score-based modes show a score, Heart Drop has its own
        // display, and the rest show none.
        AddMatchType<MatchTypeLastManStanding>(matchTypes, MatchType.LastManStanding, PlayerGUIDisplayType.None);
        AddMatchType<MatchTypeScoreAttack>(matchTypes, MatchType.ScoreAttack, PlayerGUIDisplayType.Score);
        AddMatchType<MatchTypeGladiator>(matchTypes, MatchType.Gladiator, PlayerGUIDisplayType.Score);
        AddMatchType<MatchTypeKingOfTheHill>(matchTypes, MatchType.KingOfTheHill, PlayerGUIDisplayType.Score);
        AddMatchType<MatchTypeHeartThrob>(matchTypes, MatchType.HeartThrob, PlayerGUIDisplayType.Score);
        // AddMatchType returns the component, so the two modes with extra parts are built onto it
        // directly.
        BuildHeartDrop(AddMatchType<MatchTypeHeartDrop>(matchTypes, MatchType.HeartDrop, PlayerGUIDisplayType.HeartDrop));
        BuildBombAttack(AddMatchType<MatchTypeBombAttack>(matchTypes, MatchType.BombAttack, PlayerGUIDisplayType.None));
        AddMatchType<MatchTypeUFO>(matchTypes, MatchType.UFO, PlayerGUIDisplayType.None);
        AddMatchType<MatchTypeBall>(matchTypes, MatchType.Ball, PlayerGUIDisplayType.None);
    }

    /// <summary>
    /// The child is named after the enum value, and the intro key is built the same way.
    /// MatchType.HeartDrop gives a child "HeartDrop" and the key "Intro_HeartDrop".
    /// </summary>
    private static T AddMatchType<T>(GameObject parent, MatchType type, PlayerGUIDisplayType display) where T : MatchTypeBase
    {
        T matchType = Add<T>(parent, type.ToString());
        Set(matchType, "_VerusMatchType", type);
        // Both score variables start with an empty int array, and each gets its own instance.
        Set(matchType, "_PrimaryScoreVariable", new ScoreScreenVariable(new int[0]));
        Set(matchType, "_SecondaryScoreVariable", new ScoreScreenVariable(new int[0]));
        Set(matchType, "_IntroTextKey", "Intro_" + type);
        Set(matchType, "_GUIDisplayType", display);
        // AutoFill runs after the explicit sets and only fills fields that are still empty, so the
        // values above are kept.
        AutoFill(matchType);
        return matchType;
    }

    /// <summary>
    /// Heart Drop: the drop player (with its power tiers) and its heart, a state machine whose active state leaves a
    /// trigger area that a narwhal catches; the score controller counts both sides.
    /// </summary>
    private static void BuildHeartDrop(MatchTypeHeartDrop mode)
    {
        GameObject drop = Child(mode.gameObject, "HeartDropPlayer");
        HeartDropPowerController power = drop.AddComponent<HeartDropPowerController>();
        // Three tiers scale with their index i. Tier 0 is worth 1 point, gives power 2 and has
        // scale 1.0. Tier 1 is 2, 4 and 1.5. Tier 2 is 3, 6 and 2.0. Every tier lives 3 seconds
        // and spawns after 1 second.
        HeartDropPowerTier[] tiers = new HeartDropPowerTier[3];
        for (int i = 0; i < tiers.Length; i++)
        {
            tiers[i] = new HeartDropPowerTier();
            Set(tiers[i], "_PointValue", i + 1);
            Set(tiers[i], "_PowerAmount", 2 * (i + 1));
            Set(tiers[i], "_LifeSpan", 3f);
            Set(tiers[i], "_SpawnTime", 1f);
            Set(tiers[i], "_ScaleAmount", 1f + i * 0.5f);
        }
        Set(power, "_PowerTiers", tiers);
        HeartDropPlayer player = drop.AddComponent<HeartDropPlayer>();
        // A LayerMask of 0 selects no layers.
        Set(player, "_SpawnDampeningMask", (LayerMask)0);

        // The heart is a separate prefab holding the physics, sprite, four state components and
        // the HeartDropObject. The player only keeps a reference to its HeartDropObject.
        GameObject heart = EngineHost.CreatePrefab("HeartDrop");
        heart.AddComponent<Rigidbody>();
        heart.AddComponent<SphereCollider>();
        heart.AddComponent<HeartDropPhysicsController>();
        Sprite(Child(heart, "Sprite"));
        AutoFill(heart.AddComponent<HeartDropObjectSpawnState>());
        GameObject area = EngineHost.CreatePrefab("HeartDropTargetArea");
        area.AddComponent<SphereCollider>();
        HeartDropTargetArea target = area.AddComponent<HeartDropTargetArea>();
        // The target area triggers on a narwhal, which is the catch the summary describes.
        Set(target, "_TriggerCondition", HeartDropTriggerCondition.Narwhal);
        Set(heart.AddComponent<HeartDropObjectActiveState>(), "_TargetArea", target);
        AutoFill(heart.AddComponent<HeartDropObjectFinishedState>());
        AutoFill(heart.AddComponent<HeartDropBombState>());
        Set(player, "_HeartObject", heart.AddComponent<HeartDropObject>());

        // Switched on when a Heart Drop match starts.
        drop.SetActive(false);
        Set(mode, "_HeartDropPlayer", player);
        // The score controller is a separate child of the match type, not part of the drop player.
        Set(mode, "_ScoreController", Add<HeartDropScoreController>(mode.gameObject, "ScoreController"));
    }

    /// <summary>Bomb Attack: the bomber (with its power meter) and the bomb, whose states run spawn to explosion.</summary>
    private static void BuildBombAttack(MatchTypeBombAttack mode)
    {
        GameObject bomber = Child(mode.gameObject, "BombAttackPlayer");
        // This meter is the one BuildHud later fetches for the bomb GUI, using
        // GetComponentsInChildren with inactive objects included. BuildVersusManagers therefore
        // has to run before BuildHud.
        AutoFill(bomber.AddComponent<BombPowerMeter>());
        BombAttackPlayer player = bomber.AddComponent<BombAttackPlayer>();
        Set(player, "_SpawnDampeningMask", (LayerMask)0);

        GameObject bomb = EngineHost.CreatePrefab("Bomb");
        bomb.AddComponent<Rigidbody>();
        bomb.AddComponent<SphereCollider>();
        // The bomb uses the Heart Drop physics controller as well.
        bomb.AddComponent<HeartDropPhysicsController>();
        GameObject model = Child(bomb, "Model");
        model.AddComponent<Animator>();
        AutoFill(model.AddComponent<BombModelController>());
        // The five states are listed in the order the summary gives, from spawn to post-explosion.
        // Each gets an empty particle array first, then AutoFill fills its other empty art fields.
        foreach (BombBaseState state in new BombBaseState[] { bomb.AddComponent<BombSpawnState>(), bomb.AddComponent<BombActiveState>(),
            bomb.AddComponent<BombPrimedState>(), bomb.AddComponent<BombExplosionState>(), bomb.AddComponent<BombPostExplosionState>() })
        {
            Set(state, "_StateParticles", new ParticleSystem[0]);
            AutoFill(state);
        }
        // The bomber holds the BombObject on the bomb prefab. The mode holds the bomber.
        Set(player, "_Bomb", bomb.AddComponent<BombObject>());
        Set(mode, "_BombAttackPlayer", player);
    }

    /// <summary>
    /// What a player sees of the match: the screen, each narwhal's lives, score and HUD text, the match timer, and on
    /// the results screens the podiums' ranks.
    /// </summary>
    public static string Status()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder("status: " + GameHost.CurrentScreen);
        if (MatchTypeController.CurrentMatchType != null)
        {
            // The current mode's name, followed by " done" once the mode reports IsDone.
            text.Append(" | " + MatchTypeController.CurrentMatchType.VersusMatchType + (MatchTypeController.CurrentMatchType.IsDone ? " done" : ""));
        }
        foreach (Player player in PlayerManager.ActiveAndDefeatedPlayers)
        {
            // Entries in the player list can be null, and those are skipped.
            if (player != null)
            {
                // The position is printed to one decimal, for example "at 3.2,-1.0", followed by
                // the facing angle from Facing.
                Vector3 at = player.GetPlayerPosition();
                text.Append(" | " + player.name + " lives " + player.Lives + " score " + player.Score + (player.IsDefeated ? " defeated" : "")
                    + " at " + at.x.ToString("0.0") + "," + at.y.ToString("0.0") + " facing " + Facing(player));
                AIPlayer ai = player.GetComponent<AIPlayer>();
                // The AIPlayer is on every player prefab but starts disabled. Only enabled AIs
                // report their target node and chase object, with "-" when either is empty.
                if (ai != null && ai.enabled)
                {
                    text.Append(" AI to " + (ai.TargetNode != null ? ai.TargetNode.name : "-") + " chasing " + (ai.TargetObject != null ? ai.TargetObject.name : "-"));
                }
            }
        }
        // The match options and team settings are always appended, whatever the screen.
        text.Append(" | options time " + MatchOptions.GameTimeOption + " lives " + MatchOptions.GameLives + " score " + MatchOptions.ScoreToWin
            + " rounds " + MatchOptions.Rounds + " teams " + PlayerSettingsContainer.IsInTeamMode + " friendly fire " + PlayerSettingsContainer.IsFriendlyFireEnabled);
        if (SingletonBase<LevelManager>.Instance.CurrentLevel != null)
        {
            text.Append(" | level " + SingletonBase<LevelManager>.Instance.CurrentLevel.Title);
        }
        foreach (PlayerGUI gui in UnityEngine.Object.FindObjectsOfType<PlayerGUI>())
        {
            // Each PlayerGUI found in the scene is printed with the text of all its labels, joined
            // by spaces inside brackets.
            text.Append(" | " + gui.name + " [" + string.Join(" ", Array.ConvertAll(gui.GetComponentsInChildren<UILabel>(), l => l.text)) + "]");
        }
        if (GameHost.CurrentScreen == "PlayerSelect")
        {
            foreach (PlayerReadyUp slot in Lobby.SelectItems)
            {
                PlayerSettings settings = slot.Settings;
                // Slot numbers are printed 1-based, so PlayerIndex 0 prints as "slot1". Controller
                // type, colour, team and head costume appear only once the slot has controls
                // assigned.
                text.Append(" | slot" + (slot.PlayerIndex + 1) + " " + slot.GetCurrentStateName() + (slot.HasControlSet ? " " + slot.PlayerControl.ControllerType
                    + " colour " + (settings._Color == null ? "-" : settings._Color.bodyColor.ToString()) + " team " + settings._Team
                    + " head " + (settings._HeadCostume == null ? "-" : settings._HeadCostume.Title) : ""));
            }
        }
        if (GameHost.CurrentScreen == "LevelSelect")
        {
            text.Append(" | levels offered:");
            foreach (LevelSelectMenuItem item in LevelScreen.GetComponentsInChildren<LevelSelectMenuItem>())
            {
                // Skips items still named "LevelItem", the template each world's MenuGenerator was
                // given in WorldIcon.
                if (item.name != "LevelItem")
                {
                    text.Append(" " + item.name);
                }
            }
            // The chosen level is the static LevelSelect.CurrentLevel. "(random)" marks the random
            // carousel item.
            text.Append(" | chosen " + (LevelSelect.CurrentLevel == null ? "-" : LevelSelect.CurrentLevel.SceneName) + (RandomLevelSelector.IsUsingRandomLevelSelection ? " (random)" : ""));
        }
        foreach (HeartDropGUI gui in UnityEngine.Object.FindObjectsOfType<HeartDropGUI>())
        {
            text.Append(" | " + gui.name + " [" + string.Join(" ", Array.ConvertAll(gui.GetComponentsInChildren<UILabel>(), l => l.text)) + "]");
        }
        foreach (BaseStateManager dropped in UnityEngine.Object.FindObjectsOfType<BaseStateManager>())
        {
            // Of all state managers in the scene, only dropped hearts and bombs are reported, each
            // with its current state and position.
            if (dropped is HeartDropObject || dropped is BombObject)
            {
                text.Append(" | " + dropped.name + " " + dropped.GetCurrentStateName() + " at " + dropped.transform.position);
            }
        }
        // This part runs only when an object named "Pieces" exists in the scene. It lists each
        // piece, marking inactive ones "(gone)", then reads several named objects of that level.
        GameObject pieces = GameObject.Find("Pieces");
        if (pieces != null)
        {
            text.Append(" | pieces:");
            foreach (Transform piece in pieces.transform)
            {
                text.Append(" " + piece.name + (piece.gameObject.activeSelf ? "" : "(gone)"));
            }
            text.Append(" | beam " + (GameHost.Find("Electricity/Beam") != null ? "on" : "off") + ", death laser " + (GameHost.Find("DeathLaser/LaserBeam") != null ? "on" : "off")
                + ", block at " + GameObject.Find("MovingBlock").transform.position + ", spinner " + GameObject.Find("Spinner").transform.rotation.eulerAngles.z.ToString("0")
                + ", bubble at " + GameObject.Find("BubbleGraphic").transform.position + ", rocks " + Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Rock")).Length
                + ", bullets " + UnityEngine.Object.FindObjectsOfType<Bullet>().Length);
        }
        GameObject timerObject = GameObject.Find("GameTimer");
        // The timer's text is read from the first UILabel under the object named "GameTimer". It
        // is skipped when that object or label is missing.
        UILabel timer = timerObject == null ? null : timerObject.GetComponentInChildren<UILabel>();
        if (timer != null)
        {
            text.Append(" | timer " + timer.text);
        }
        if (PlayerManager.UFOPlayer != null)
        {
            text.Append(" | UFO at " + PlayerManager.UFOPlayer.transform.position);
        }
        // MVP colours are printed only on the Heart Drop score screen.
        if (GameHost.CurrentScreen == "HeartDropScoreScreen" && MVPScoreDetails.MVPColors != null)
        {
            text.Append(" | MVP " + string.Join(",", Array.ConvertAll(MVPScoreDetails.MVPColors, c => c.ToString())));
        }
        foreach (BaseScorePodium podium in UnityEngine.Object.FindObjectsOfType<BaseScorePodium>())
        {
            text.Append(" | " + podium.name + " rank " + podium.Rank);
        }
        return text.ToString();
    }

    /// <summary>Where the narwhal's front points (its up, the way thrust pushes): degrees from +x, anticlockwise.</summary>
    private static string Facing(Player player)
    {
        // The sections are children of Body, so this is the head's up vector. In the prefab, Body
        // is turned -90 degrees about z, which makes its up (1,0,0) and gives "0". Up (0,1) gives
        // "90", up (-1,0) gives "180", and up (0,-1) gives "-90".
        Vector3 up = player.PlayerSections[0].transform.parent.up;
        // The angle is rounded to whole degrees.
        return (Mathf.Atan2(up.y, up.x) * Mathf.Rad2Deg).ToString("0");
    }

    // ---- the player ----

    /// <summary>
    /// The narwhal, facing along its +x (as the spawn rotations take it): the player's controllers, child 0 its body,
    /// child 1 the node the AI path finder follows. The body is the head, the front that thrust and torque drive,
    /// turned so that its up is the facing (as AIBehaviorAttack reads it, the parent of the sections): ahead of the
    /// four physics sections (each with a sprite child) that trail behind it, it carries them, the heart (a trigger
    /// with HeartTarget), the tusk ahead (a collider tagged Spear) and the camera's point. Each rigidbody has drag.
    /// </summary>
    private static GameObject BuildPlayerPrefab()
    {
        // Children are placed with world positions while the prefab is still at the origin. Body
        // is at x=1, the tusk at x=2, the heart at 0, and sections 0 to 3 at x=0, -1, -2 and -3.
        // That lines the narwhal along +x with the tusk in front.
        GameObject prefab = EngineHost.CreatePrefab("Player");
        prefab.transform.tag = "Player";
        Drag(prefab.AddComponent<Rigidbody>());
        prefab.AddComponent<SphereCollider>();
        GameObject body = Child(prefab, "Body");
        body.transform.position = new Vector3(1, 0, 0);
        // A -90 degree turn about z sends the body's local up to world +x, the facing the summary
        // describes.
        body.transform.rotation = Quaternion.Euler(0, 0, -90);
        Drag(body.AddComponent<Rigidbody>());
        GameObject node = Child(prefab, "AINode");
        node.AddComponent<SphereCollider>();
        // The node goes on the layer named "AINodeLayer".
        node.layer = LayerMask.NameToLayer("AINodeLayer");
        // Child 1, where the game reads the player to be: joined to the head, it goes where the head goes.
        Drag(node.AddComponent<Rigidbody>());
        node.AddComponent<CharacterJoint>().connectedBody = body.GetComponent<Rigidbody>();
        GameObject[] sections = new GameObject[4];
        // The section sprites are collected here and handed to the colour controller, so all four
        // body sprites take the player's colour.
        tk2dSprite[] bodySprites = new tk2dSprite[sections.Length];
        for (int i = 0; i < sections.Length; i++)
        {
            // Sections are children of Body, which is what Facing relies on when it reads a
            // section's parent.
            sections[i] = Child(body, "Section" + i);
            sections[i].transform.position = new Vector3(-i, 0, 0);
            Drag(sections[i].AddComponent<Rigidbody>());
            sections[i].AddComponent<SphereCollider>();
            sections[i].AddComponent<PlayerPhysicsSection>();
            bodySprites[i] = Sprite(Child(sections[i], "Sprite"));
        }
        GameObject heart = Child(body, "Heart");
        heart.transform.position = Vector3.zero;
        heart.AddComponent<SphereCollider>();
        heart.AddComponent<HeartTarget>();
        // The heart is tagged "PlayerHeart" and the tusk "Spear". Any code that looks up these
        // parts by tag depends on those exact strings.
        heart.transform.tag = "PlayerHeart";
        // The crack sits under the heart. It is read back further down with
        // GetComponentsInChildren(true)[0].
        Add<HeartCrack>(heart, "Crack");
        GameObject heartSprite = Child(heart, "HeartSprite");
        Sprite(heartSprite);
        GameObject tusk = Child(body, "Tusk");
        tusk.transform.position = new Vector3(2, 0, 0);
        tusk.transform.tag = "Spear";
        tusk.AddComponent<SphereCollider>();
        Add<TauntController>(prefab, "Taunt");

        // Player brings its colour, costume, dissolve, physics and move controllers.
        Player player = prefab.AddComponent<Player>();
        // Works because adding Player brought these controllers along.
        PlayerPhysicsController physics = prefab.GetComponent<PlayerPhysicsController>();
        Set(physics, "_HeadRigidbody", body.GetComponent<Rigidbody>());
        // These two limits are the top speeds that Drag's glide and turn figures are based on.
        Set(physics, "maxSpeed", 20f);
        Set(physics, "maxAngularSpeed", 10f);
        PlayerColorController colors = prefab.GetComponent<PlayerColorController>();
        Set(colors, "_BodySprites", bodySprites);
        Set(colors, "_HeartSprites", new[] { heartSprite.GetComponent<tk2dSprite>() });
        // The lookup includes inactive children and takes the first match, which is the Taunt
        // child added above.
        Set(colors, "_TauntController", prefab.GetComponentsInChildren<TauntController>(true)[0]);
        Set(colors, "_HeartCrack", heart.GetComponentsInChildren<HeartCrack>(true)[0]);
        Set(colors, "_ParticleSystems", new ParticleSystem[0]);
        AutoFill(prefab.GetComponent<PlayerCostumeController>());
        Set(prefab.GetComponent<PlayerDissolveController>(), "_DissolveTimeAfterDeath", 1f);
        PlayerMoveController move = prefab.GetComponent<PlayerMoveController>();
        // The move controller drives Body as the front.
        Set(move, "front", body);
        // The Heart Throb leader's thrust: half at first, back to full over two seconds.
        Set(move, "_HeartThrobFalloff", new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(2f, 1f)));
        prefab.AddComponent<PlayerHazardDelayController>();
        AIPlayer ai = prefab.AddComponent<AIPlayer>();
        // Every player carries an AI that starts off, and something must enable it for an AI slot.
        // The difficulty is preset to hard.
        ai.enabled = false;
        ai.DifficultyLevel = AIDifficultyLevel.hard;
        // Cumulative weights per difficulty (easy, normal, hard): wander, then attack, then guard.
        ai.BehaviorWeightsWander = new[] { 60, 40, 20 };
        ai.BehaviorWeightsAttack = new[] { 80, 75, 70 };
        ai.BehaviorWeightsGuard = new[] { 100, 100, 100 };
        ai.AttackDistance = 5f;

        player.playerInvulnerabilityLength = 1f;
        // The camera follows this child of Body, so it moves with the head.
        player.cameraHelper = Child(body, "CameraHelper").transform;
        // The two heart shine points are children of the heart.
        player.heartShineLocations = new[] { Child(heart, "Shine0").transform, Child(heart, "Shine1").transform };
        Set(player, "playerSections", sections);
        Set(player, "heartSection", heart);
        Set(player, "heartSprite", heartSprite);
        GameObject indicator = Add<PlayerIndicator>(prefab, "Indicator").gameObject;
        indicator.AddComponent<MeshRenderer>().material = new Material();
        Set(player, "myIndicator", indicator);
        // The +1 point and hit particles are separate prefabs, not children of the player.
        GameObject plusOne = EngineHost.CreatePrefab("PlusOnePoint");
        Sprite(plusOne);
        Set(player, "PlusOnePointObject", plusOne);
        GameObject hit = EngineHost.CreatePrefab("HitParticles");
        Set(player, "hitParticles", hit.AddComponent<ParticleSystem>());
        return prefab;
    }

    /// <summary>
    /// A narwhal's body in the water, without gravity: at the top speed PlayerPhysicsController allows (20) it glides
    /// about 10 units once the thrust stops, and a turn at its top speed (10 rad/s) stops within about 60 degrees.
    /// </summary>
    private static void Drag(Rigidbody body)
    {
        body.useGravity = false;
        // With drag 2 the speed decays roughly as v·e^(-2t), so the glide covers about v/2. From
        // 20 that is about 10 units. An angular drag of 10 from 10 rad/s gives about 1 rad, close
        // to 57 degrees. The same settings are used for the root, Body, AI node and every section.
        body.drag = 2f;
        body.angularDrag = 10f;
    }

    /// <summary>A blank tk2d sprite with its renderer.</summary>
    public static tk2dSprite Sprite(GameObject go)
    {
        // The renderer is added before the sprite component.
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<tk2dSprite>();
    }

    /// <summary>
    /// The UFO floats without gravity. Unlike the player's parts, it gets no extra drag. It becomes
    /// the spawner's ufoPrefab.
    /// </summary>
    private static GameObject BuildUFOPrefab()
    {
        GameObject ufo = EngineHost.CreatePrefab("UFO");
        ufo.AddComponent<Rigidbody>().useGravity = false;
        ufo.AddComponent<SphereCollider>();
        ufo.AddComponent<UFOPlayer>();
        return ufo;
    }

    // ---- screens ----

    private static void BuildModeSelect()
    {
        // One icon per entry of VersusModes, in that order, named by index and type. BombAttack at
        // index 6 gives "6_BombAttack".
        CarouselSelector selector = Carousel(Modes);
        for (int i = 0; i < VersusModes.Length; i++)
        {
            MatchType type = VersusModes[i];
            ModeSelectTypeObject icon = Add<ModeSelectTypeObject>(selector.gameObject, i + "_" + type);
            icon.gameObject.AddComponent<UISprite>();
            icon._MatchType = type;
            GameObject options = Child(icon.gameObject, "Options");
            options.AddComponent<UIWidget>();
            options.AddComponent<MenuItemLinker>();
            List<MenuItemBase> items = new List<MenuItemBase>();
            // The option rows depend on the mode. Heart Drop gets the score combo, Time and
            // Rounds. Bomb Attack gets Lives, Time, Rounds and FriendlyFire. Last Man Standing
            // gets VersusType, Lives, Time and Rounds. Every other mode gets VersusType, Score,
            // Time and Rounds.
            if (type == MatchType.HeartDrop)
            {
                MenuItemBase item = Item(options, "HeartDropScore", 0);
                HeartDropScoreSelector scores = OptionSelector<HeartDropScoreSelector>(item);
                // The Heart Drop selector needs the match type made in BuildVersusManagers. The
                // search includes inactive children and takes the first.
                Set(scores, "_HeartDropMode", Managers.GetComponentsInChildren<MatchTypeHeartDrop>(true)[0]);
                // There are two score combos, 5 and 5 (the default) and 10 and 10. Each sets both
                // values.
                DoubleValueComboInfo small = new DoubleValueComboInfo { _IsDefault = true };
                Set(small, "_Value", 5);
                Set(small, "_SecondValue", 5);
                DoubleValueComboInfo big = new DoubleValueComboInfo();
                Set(big, "_Value", 10);
                Set(big, "_SecondValue", 10);
                Set(scores, "_ComboInfo", new[] { small, big });
                items.Add(item);
            }
            else if (type != MatchType.BombAttack)
            {
                // Each row has a fixed y: 0, -1, -2, -3, -4. A mode without a row leaves a gap.
                // Bomb Attack has nothing at 0, and Heart Drop has nothing at -1.
                items.Add(IntOption<VersusTypeSelector>(options, "VersusType", 0, 0, 0, 1));
            }
            if (type == MatchType.LastManStanding || type == MatchType.BombAttack)
            {
                // Lives defaults to 3, out of 1, 3 and 5.
                items.Add(IntOption<LivesSelector>(options, "Lives", -1, 3, 1, 3, 5));
            }
            else if (type != MatchType.HeartDrop)
            {
                // Score defaults to 5, out of 3, 5 and 10.
                items.Add(IntOption<ScoreSelector>(options, "Score", -1, 5, 3, 5, 10));
            }
            // Time defaults to 180, out of -1, 60 and 180. Rounds defaults to 1, out of 1, 2 and
            // 3.
            items.Add(IntOption<TimeSelector>(options, "Time", -2, 180, -1, 60, 180));
            items.Add(IntOption<RoundSelector>(options, "Rounds", -3, 1, 1, 2, 3));
            if (type == MatchType.BombAttack)
            {
                items.Add(IntOption<FriendlyFireSelector>(options, "FriendlyFire", -4, 0, 0, 1));
            }
            CarouselOptionsContainer container = options.AddComponent<CarouselOptionsContainer>();
            Set(container, "_OptionItems", items);
        }
    }

    /// <summary>A match option: an item with an int selector over values, the default one first selected.</summary>
    private static MenuItemBase IntOption<T>(GameObject options, string name, float y, int defaultValue, params int[] values) where T : HorizontalIntSelector
    {
        MenuItemBase item = Item(options, name, y);
        T selector = OptionSelector<T>(item);
        List<IntComboInfo> infos = new List<IntComboInfo>();
        foreach (int value in values)
        {
            infos.Add(new IntComboInfo { _Value = value, _IsDefault = value == defaultValue });
        }
        // The combo array follows the order of the values as passed.
        Set(selector, "_ComboInfo", infos.ToArray());
        return item;
    }

    private static T OptionSelector<T>(MenuItemBase item) where T : HorizontalComboSelector
    {
        // Each selector gets two arrow sprites and a "Value" label, all as children of the item.
        T selector = item.gameObject.AddComponent<T>();
        Set(selector, "_LeftArrow", Add<UISprite>(item.gameObject, "LeftArrow").gameObject);
        Set(selector, "_RightArrow", Add<UISprite>(item.gameObject, "RightArrow").gameObject);
        Set(selector, "_DisplayLabel", Label(item.gameObject, "Value"));
        return selector;
    }

    private static void BuildLevelSelect()
    {
        CarouselSelector selector = Carousel(LevelScreen);

        // Worlds are numbered from 1 and named with a 0-based prefix. The random item takes the
        // next index, so with BackgroundCount 3 the names are 0_World1, 1_World2, 2_World3 and
        // 3_Random.
        for (int i = 1; i <= BackgroundCount; i++)
        {
            WorldIcon(selector, i);
        }
        RandomLevelCarouselItem random = Add<RandomLevelCarouselItem>(selector.gameObject, BackgroundCount + "_Random");
        random.gameObject.AddComponent<UISprite>();
    }

    /// <summary>A world's icon; its options list the world's levels of the current mode.</summary>
    private static void WorldIcon(CarouselSelector selector, int worldNumber)
    {
        // The name's prefix is worldNumber - 1, matching the random item's numbering.
        LevelSelectWorldObject world = Add<LevelSelectWorldObject>(selector.gameObject, (worldNumber - 1) + "_World" + worldNumber);
        world.gameObject.AddComponent<UISprite>();
        world.worldNumber = worldNumber;
        GameObject options = Child(world.gameObject, "Levels");
        options.AddComponent<UIWidget>();
        // One linker is shared by the level options and the generator, so the generated level
        // items are linked for navigation in the same list.
        MenuItemLinker linker = options.AddComponent<MenuItemLinker>();
        LevelCarouselOptions levelOptions = options.AddComponent<LevelCarouselOptions>();
        Set(levelOptions, "_MenuLinker", linker);
        MenuGenerator generator = options.AddComponent<MenuGenerator>();
        // The template "LevelItem" carries the changer, title label and menu item components that
        // the generator's items are meant to copy. Status skips it by this name.
        GameObject template = Child(options, "LevelItem");
        template.AddComponent<MenuItemChanger>();
        Label(template, "Title");
        template.AddComponent<MenuItemBase>();
        template.AddComponent<DemoMenuItem>();
        template.AddComponent<LevelSelectMenuItem>();
        Set(generator, "menuItemObject", template);
        Set(generator, "_MenuLinker", linker);
        Set(levelOptions, "_MenuGenerator", generator);
    }

    private static void BuildLobby()
    {
        Set(Lobby, "_ReadyWidget", Add<AllPlayersReadyObject>(Lobby.gameObject, "AllReady"));
        Set(Lobby, "_Camera3D", Child(Lobby.gameObject, "Camera3D"));
        Set(Lobby, "_ScreenBackground", Child(Lobby.gameObject, "LobbyBackground"));
        WiiUReadyUp wiiU = Add<WiiUReadyUp>(Lobby.gameObject, "WiiUReadyUp");
        AutoFill(wiiU);
        Set(Lobby, "_WiiUReadyUp", wiiU);
        // The colour manager is pointed at the lobby.
        Set(Colors, "_PlayerSelectScreen", Lobby);
        List<PlayerReadyUp> slots = new List<PlayerReadyUp>();
        // The lobby has one fewer slot than MaxPlayers. The HUD has MaxPlayers player GUIs, and
        // the Heart Drop podium has MaxPlayers - 1 dummies.
        for (int i = 0; i < PlayerManager.MaxPlayers - 1; i++)
        {
            slots.Add(BuildSlot(Lobby.gameObject, i));
        }
        Set(Lobby, "_SelectItems", slots);
    }

    /// <summary>A lobby slot with its stages: unjoined, joined (colour/costume items), costume, controls, ready, AI.</summary>
    private static PlayerReadyUp BuildSlot(GameObject lobby, int index)
    {
        GameObject slot = Child(lobby, "Slot" + index);
        PlayerSelectControls controls = Add<PlayerSelectControls>(slot, "Controls");
        PlayerControlTypeSprite leave = Add<PlayerControlTypeSprite>(controls.gameObject, "Leave");
        AutoFill(leave);
        List<PlayerControlSpriteInfo> prompts = new List<PlayerControlSpriteInfo>();
        // One leave prompt per control type, with a sprite name built from the enum name, for
        // example "gui_prompt_" followed by the type.
        foreach (AssignedControlType type in Enum.GetValues(typeof(AssignedControlType)))
        {
            prompts.Add(new PlayerControlSpriteInfo { ControlType = type, SpriteName = "gui_prompt_" + type });
        }
        Set(leave, "_ControlSprites", prompts);
        Set(controls, "_LeaveControlSprite", leave);
        List<PlayerControlWidget> widgets = new List<PlayerControlWidget>();
        foreach (AssignedControlType type in Enum.GetValues(typeof(AssignedControlType)))
        {
            // The foreach variable is fresh on each pass, so each widget's lambda sets its own
            // control type.
            widgets.Add(Add<PlayerControlWidget>(controls.gameObject, "Help" + type, w => w.ControlType = type));
        }
        Set(controls, "_ControlWidgets", widgets);
        Set(controls, "_AISpriteInfo", new List<AIControlSpriteInfo>());

        // Set is nested, so both fields go on the same UnjoinedState. Its state object is the
        // "PressToJoin" child, and it has no menu items.
        Add<UnjoinedState>(slot, "Unjoined", s => Set(Set(s, "_StateObjects", new[] { Child(s.gameObject, "PressToJoin") }), "_MenuItems", new MenuItemBase[0]));

        PlayerJoinedState joined = Add<PlayerJoinedState>(slot, "Joined");
        GameObject joinedItems = Child(joined.gameObject, "Items");
        MenuItemLinker joinedLinker = joinedItems.AddComponent<MenuItemLinker>();
        // Head sits at row 0 and Body at row -1. They pick costumes of their own part type, and
        // Head is selected first.
        MenuItemBase head = SettingsItem<PlayerCostumeSelector>(joinedItems, "Head", 0, s => Set(s, "_CostumeType", CostumePartType.Head));
        MenuItemBase bodyItem = SettingsItem<PlayerCostumeSelector>(joinedItems, "Body", -1, s => Set(s, "_CostumeType", CostumePartType.Body));
        Set(joined, "_Linker", joinedLinker);
        Set(joined, "_ControlInfo", controls);
        Set(joined, "_MenuItems", new[] { head, bodyItem });
        Set(joined, "_DefaultMenuItem", head);
        Set(joined, "_StateObjects", new[] { joinedItems });

        PlayerCostumeState costume = Add<PlayerCostumeState>(slot, "Costume");
        GameObject costumeItems = Child(costume.gameObject, "Items");
        MenuItemLinker costumeLinker = costumeItems.AddComponent<MenuItemLinker>();
        // Colour and team items have no extra setup. Colour is selected first.
        MenuItemBase color = SettingsItem<PlayerSelectColor>(costumeItems, "Color", 0, null);
        MenuItemBase team = SettingsItem<PlayerSelectTeam>(costumeItems, "Team", -1, null);
        Set(costume, "_ColorSelector", color);
        Set(costume, "_TeamColorSelector", team);
        Set(costume, "_Linker", costumeLinker);
        Set(costume, "_MenuItems", new[] { color, team });
        Set(costume, "_DefaultMenuItem", color);
        Set(costume, "_StateObjects", new[] { costumeItems });

        // The states with no menu items get an empty array, not null.
        Add<PlayerShowControlState>(slot, "ShowControls", s => Set(Set(s, "_ControlInfo", controls), "_MenuItems", new MenuItemBase[0]));
        Add<PlayerReadyState>(slot, "Ready", s => Set(Set(s, "_ReadyLabel", Label(s.gameObject, "ReadyLabel", "Ready")), "_MenuItems", new MenuItemBase[0]));

        AIReadyState ai = Add<AIReadyState>(slot, "AIReady");
        Set(ai, "_ControlInfo", controls);
        Set(ai, "_MenuItems", new MenuItemBase[0]);
        // SettingsItem returns the menu item. The selector is on the same GameObject, so
        // GetComponent fetches it.
        Set(ai, "_AIColor", SettingsItem<AISelectColor>(ai.gameObject, "AIColor", 0, null).GetComponent<AISelectColor>());
        Set(ai, "_AITeam", SettingsItem<AISelectTeam>(ai.gameObject, "AITeam", -1, null).GetComponent<AISelectTeam>());

        // The slot's narwhal, dressed and coloured by the slot's items (kept hidden: nothing is drawn).
        Player dummy = Dummy(slot).GetComponent<Player>();
        // The search includes inactive objects, so every settings item in this slot's states is
        // tied to the slot's dummy, including the AI colour and team items.
        foreach (PlayerSettingsItem item in slot.GetComponentsInChildren<PlayerSettingsItem>(true))
        {
            Set(item, "_DummyObject", dummy);
        }
        // PlayerReadyUp is added last, once all the states and items exist under the slot.
        return slot.AddComponent<PlayerReadyUp>();
    }

    /// <summary>
    /// The arrows are set before AutoFill, so AutoFill leaves them alone. The optional setup runs
    /// last, after AutoFill.
    /// </summary>
    private static MenuItemBase SettingsItem<T>(GameObject parent, string name, float y, Action<T> setup) where T : PlayerSettingsItem
    {
        MenuItemBase item = Item(parent, name, y);
        item.gameObject.AddComponent<MenuItemHighlight>();
        T selector = item.gameObject.AddComponent<T>();
        Set(selector, "_LeftArrow", Add<UISprite>(item.gameObject, "LeftArrow").gameObject);
        Set(selector, "_RightArrow", Add<UISprite>(item.gameObject, "RightArrow").gameObject);
        AutoFill(selector);
        if (setup != null)
        {
            setup(selector);
        }
        return item;
    }

    // ---- the HUD, pause and results ----

    private static BaseInGameGUI BuildHud()
    {
        // The HUD root has no parent. It is the one IngameGUI shared by the spawner, pre-game and
        // game screens.
        GameObject root = Child(null, "InGameGUI");
        IngameGUI hud = root.AddComponent<IngameGUI>();
        IngameGUILayout layout = Add<IngameGUILayout>(root, "Bottom", l => Set(l, "_LayoutType", GUILayoutType.Bottom));
        PlayerGUI[] guis = new PlayerGUI[PlayerManager.MaxPlayers];
        for (int i = 0; i < guis.Length; i++)
        {
            // Each of the MaxPlayers player GUIs gets three round-win icons and five heart icons,
            // Heart0 to Heart4.
            guis[i] = Add<PlayerGUI>(layout.gameObject, "PlayerGUI" + i);
            guis[i].gameObject.AddComponent<UIWidget>();
            AutoFill(guis[i]);
            Set(guis[i], "rounds", RoundWins(guis[i].gameObject));
            for (int h = 0; h < 5; h++)
            {
                AutoFill(Add<HeartIcon>(guis[i].gameObject, "Heart" + h));
            }
        }
        Set(layout, "_PlayerGUIs", guis);
        HeartDropGUILayout heartDrop = Add<HeartDropGUILayout>(layout.gameObject, "HeartDrop");
        // Heart Drop has two panels, one for the gamepad player and one for the narwhals. Each has
        // its own round wins.
        Set(heartDrop, "_GamePadUI", HeartDropPanel(heartDrop.gameObject, "GamePadUI"));
        Set(heartDrop, "_NarwhalGUI", HeartDropPanel(heartDrop.gameObject, "NarwhalUI"));
        Set(layout, "_HeartDropGUIs", heartDrop);
        BlastopusBombGUI bomb = Add<BlastopusBombGUI>(layout.gameObject, "BombGUI");
        bomb.gameObject.AddComponent<UIWidget>();
        Set(bomb, "_RoundWins", RoundWins(bomb.gameObject));
        // This is the meter made on the Bomb Attack player. The search includes the inactive match
        // types and takes the first.
        Set(bomb, "_PowerMeter", Managers.GetComponentsInChildren<BombPowerMeter>(true)[0]);
        // The bomb GUI shows ten power icons, Power0 to Power9.
        for (int h = 0; h < 10; h++)
        {
            AutoFill(Add<HeartIcon>(bomb.gameObject, "Power" + h));
        }
        Set(layout, "_BlastopusGUI", bomb);
        // Hidden until a match shows it.
        root.SetActive(false);
        return hud;
    }

    private static HeartDropGUI HeartDropPanel(GameObject parent, string name)
    {
        HeartDropGUI panel = Add<HeartDropGUI>(parent, name);
        AutoFill(panel);
        Set(panel, "_Rounds", RoundWins(panel.gameObject));
        return panel;
    }

    private static PlayerRoundWins RoundWins(GameObject parent)
    {
        // Three round icons, Round0 to Round2, each with a sprite.
        PlayerRoundWins rounds = Add<PlayerRoundWins>(parent, "Rounds");
        for (int i = 0; i < 3; i++)
        {
            Add<RoundIcon>(rounds.gameObject, "Round" + i).gameObject.AddComponent<UISprite>();
        }
        return rounds;
    }

    private static T Visual<T>(GameObject parent, string name) where T : GameMatchVisual
    {
        T visual = Add<T>(parent, name);
        AutoFill(visual);
        // The show time is set after AutoFill, so every visual shows for one second.
        Set(visual, "_ShowTime", 1f);
        return visual;
    }

    private static void BuildPause(GameObject screens, GameTimer timer)
    {
        PauseScreen pause = Screen<PauseScreen>(screens, "Pause");
        GameObject items = Child(pause.gameObject, "Items");
        items.AddComponent<MenuItemLinker>();
        // The pause items are stacked downward from y 0 to -5, from Resume to Exit.
        Set(pause, "resumeItem", Item(items, "Resume", 0));
        Set(pause, "_RestartItem", Item(items, "Restart", -1));
        Set(pause, "_LevelSelectItem", Item(items, "LevelSelect", -2));
        Set(pause, "_ModeSelectItem", Item(items, "ModeSelect", -3));
        Set(pause, "_PlayerSelectItem", Item(items, "PlayerSelect", -4));
        Set(pause, "_ExitItem", Item(items, "Exit", -5));
        // AutoFill runs after the six items are set, so it only fills art the pause screen still
        // lacks.
        AutoFill(pause);

        PauseConfirmation confirm = Screen<PauseConfirmation>(screens, "PauseConfirmation");
        GameObject yesNo = Child(confirm.gameObject, "Items");
        yesNo.AddComponent<MenuItemLinker>();
        Set(confirm, "gameTimer", timer);
        Set(confirm, "_YesItem", Item(yesNo, "Yes", 0));
        Set(confirm, "_NoItem", Item(yesNo, "No", -1));
        // The confirmation screen uses the shared timer, a Yes/No pair and a question label.
        Set(confirm, "_ConfirmationLabel", Label(confirm.gameObject, "Question"));
    }

    private static void BuildResults(GameObject screens, GameTimer timer)
    {
        RoundWinScreen round = Screen<RoundWinScreen>(screens, "RoundWin");
        // The round-win screen has one visual for normal rounds and one for Heart Drop rounds.
        Set(round, "_RoundWinVisual", Visual<RoundWinVisual>(round.gameObject, "RoundWinVisual"));
        Set(round, "_HeartDropRoundVisual", Visual<HeartDropRoundVisual>(round.gameObject, "HeartDropRoundVisual"));

        VersusWinScreen win = Screen<VersusWinScreen>(screens, "VersusWin");
        AutoFill(win);
        PlayerResultsObject[] podiums = new PlayerResultsObject[PlayerManager.MaxPlayers];
        for (int i = 0; i < podiums.Length; i++)
        {
            // Podiums are numbered from 1, so index 0 is "Podium1" with player number 1. Each gets
            // its own inactive copy of the player prefab as a dummy.
            podiums[i] = Podium<PlayerResultsObject>(win.gameObject, "Podium" + (i + 1));
            Set(podiums[i], "_PlayerNumber", i + 1);
            Set(podiums[i], "_PlayerDummy", Dummy(podiums[i].gameObject).GetComponent<Player>());
        }
        Set(win, "_ResultObjects", podiums);

        HeartDropScoreScreen heartDrop = Screen<HeartDropScoreScreen>(screens, "HeartDropScore");
        AutoFill(heartDrop);
        Set(heartDrop, "_GamepadPodium", Podium<HeartDropResultPodium>(heartDrop.gameObject, "GamepadPodium", p => Set(p, "_PodiumType", HeartDropPlayerPointType.Gamepad)));
        // The narwhal podium holds MaxPlayers - 1 dummies.
        NarwhalsPodium narwhals = Podium<NarwhalsPodium>(heartDrop.gameObject, "NarwhalsPodium", p => Set(p, "_PodiumType", HeartDropPlayerPointType.Narwhal));
        NarwhalsPodiumDummy narwhalDummies = Add<NarwhalsPodiumDummy>(narwhals.gameObject, "Dummies");
        List<PlayerDummy> dummies = new List<PlayerDummy>();
        for (int i = 0; i < PlayerManager.MaxPlayers - 1; i++)
        {
            dummies.Add(Dummy(narwhalDummies.gameObject));
        }
        Set(narwhalDummies, "_PlayerDummys", dummies);
        // Every DummyPlayerLayoutType gets a layout with one position per dummy, named Position0
        // upward.
        foreach (DummyPlayerLayoutType layoutType in Enum.GetValues(typeof(DummyPlayerLayoutType)))
        {
            DummyPlayerLayout layout = Add<DummyPlayerLayout>(narwhalDummies.gameObject, "Layout" + layoutType);
            Set(layout, "_LayoutType", layoutType);
            Transform[] positions = new Transform[dummies.Count];
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = Child(layout.gameObject, "Position" + i).transform;
            }
            Set(layout, "_DummyPositions", positions);
        }
        Set(narwhals, "_NarwhalsPodiumDummy", narwhalDummies);
        Set(heartDrop, "_NarwhalsPodium", narwhals);

        ScoreScreenMenu menu = Screen<ScoreScreenMenu>(screens, "ScoreScreenMenu");
        GameObject items = Child(menu.gameObject, "Items");
        items.AddComponent<MenuItemLinker>();
        // The score menu items run from Rematch at y 0 down to Exit at -4.
        Set(menu, "rematchItem", Item(items, "Rematch", 0));
        Set(menu, "levelSelectItem", Item(items, "LevelSelect", -1));
        Set(menu, "modeSelectItem", Item(items, "ModeSelect", -2));
        Set(menu, "playerSelectItem", Item(items, "PlayerSelect", -3));
        Set(menu, "exitItem", Item(items, "Exit", -4));
        Set(menu, "gameTimer", timer);
        Set(menu, "menuContainer", items);
        AutoFill(menu);

        PostGameState post = Screen<PostGameState>(screens, "PostGame");
        post.gameTimer = timer;
        // After a match, the post-game state targets the title with the "In" clip.
        Set(post, "_TitleObject", new AnimatedChangeItemState { TargetState = Title, ClipName = "In" });
    }

    /// <summary>A narwhal on a podium: a copy of the player without physics, hidden until shown.</summary>
    private static PlayerDummy Dummy(GameObject parent)
    {
        // A fresh copy of the player prefab, with all its children and components. It is parented
        // to the given object and switched off before PlayerDummy is added.
        GameObject dummy = (GameObject)UnityEngine.Object.Instantiate(PlayerPrefab);
        dummy.name = "Dummy";
        dummy.transform.parent = parent.transform;
        dummy.SetActive(false);
        return dummy.AddComponent<PlayerDummy>();
    }

    private static T Podium<T>(GameObject parent, string name, Action<T> setup = null) where T : BaseScorePodium
    {
        T podium = Add<T>(parent, name);
        // Each podium has primary, secondary and round details. Each detail has a label, value and
        // sprite child named after its field, for example "_PrimaryDetailsLabel".
        ScoreScreenDetails details = Add<ScoreScreenDetails>(podium.gameObject, "Details");
        foreach (string detail in new[] { "_PrimaryDetails", "_SecondaryDetails", "_RoundDetails" })
        {
            ScoreScreenDetail d = new ScoreScreenDetail();
            Set(d, "_DisplayLabel", Label(details.gameObject, detail + "Label"));
            Set(d, "_DisplayValue", Label(details.gameObject, detail + "Value"));
            Set(d, "_DisplaySprite", Add<UISprite>(details.gameObject, detail + "Sprite"));
            Set(details, detail, d);
        }
        Set(podium, "_ScoreDetails", details);
        // The resizing sprite and the rank sprite are set before AutoFill, so AutoFill keeps them.
        // The optional setup runs last.
        Set(podium, "_ResizingSprite", Add<TweenResizedSprite>(podium.gameObject, "Resizing", r => r.gameObject.AddComponent<UISprite>()));
        Set(podium, "_RanksSprite", Add<ScoreScreenRankSprite>(podium.gameObject, "Rank", r => AutoFill(r)));
        AutoFill(podium);
        if (setup != null)
        {
            setup(podium);
        }
        return podium;
    }

    // ---- blank art ----

    private static readonly Type[] ArtTypes =
    {
        typeof(UILabel), typeof(UISprite), typeof(UITexture), typeof(UIWidget), typeof(tk2dSprite), typeof(ParticleSystem)
    };

    /// <summary>
    /// Gives each empty serialized art reference of target (a label, sprite, widget, particle system, plain object
    /// or transform) a blank child of its own, as the scene's art would fill it.
    /// </summary>
    public static void AutoFill(Component target)
    {
        // GetFields with DeclaredOnly returns only the fields declared at each level. Walking
        // BaseType reaches the private fields of base classes, each exactly once. The walk stops
        // before MonoBehaviour, so Unity's own fields are never touched.
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // A field counts as empty when it holds no reference, or when it holds a Unity
                // object that compares equal to null through Unity's overloaded ==, as a destroyed
                // object does.
                if (f.GetValue(target) as object != null && !(f.GetValue(target) is UnityEngine.Object o && o == null))
                {
                    continue;
                }
                // Only fields Unity serializes are filled: public ones, and private ones marked
                // [SerializeField].
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                {
                    continue;
                }
                if (f.FieldType == typeof(GameObject))
                {
                    // GameObject and Transform fields get a new child named after the field. A
                    // null _Icon field gets a child "_Icon".
                    f.SetValue(target, Child(target.gameObject, f.Name));
                }
                else if (f.FieldType == typeof(Transform))
                {
                    f.SetValue(target, Child(target.gameObject, f.Name).transform);
                }
                else if (f.FieldType == typeof(Texture2D))
                {
                    // A texture field gets a new 64×64 Texture2D, not a child object.
                    f.SetValue(target, new Texture2D(64, 64));
                }
                else if (f.FieldType.IsArray && (typeof(Component).IsAssignableFrom(f.FieldType.GetElementType()) || f.FieldType.GetElementType() == typeof(GameObject)))
                {
                    // Arrays of components or GameObjects become empty arrays. Arrays of any other
                    // type are left null.
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (Array.IndexOf(ArtTypes, f.FieldType) >= 0)
                {
                    GameObject art = Child(target.gameObject, f.Name);
                    // tk2dSprite goes through Sprite, so it also gets its MeshRenderer. The other
                    // art types get their component added directly. Fields of any type not handled
                    // above stay null.
                    f.SetValue(target, f.FieldType == typeof(tk2dSprite) ? Sprite(art) : art.AddComponent(f.FieldType));
                }
            }
        }
    }

    /// <summary>Each empty GameObject field of target gets a blank prefab (an effect the code instantiates).</summary>
    private static void AutoFillPrefabs(Component target)
    {
        // Unlike AutoFill, this does not walk base types. It reaches public inherited fields but
        // not private ones declared on a base class. It does not check for serialization, and ==
        // on the object that GetValue returns is a plain reference test.
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (f.FieldType == typeof(GameObject) && f.GetValue(target) == null)
            {
                // Each empty field gets its own prefab named after the field, so two fields never
                // share an effect.
                GameObject prefab = EngineHost.CreatePrefab(f.Name);
                prefab.AddComponent<ParticleSystem>();
                f.SetValue(target, prefab);
            }
        }
    }
}
