// Local versus jobs VS1-VS23 from the start: the example's scene and host, driven by keys, pads and the host's
// collisions, as the command files do.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class VersusJobsTests
{
    /// <summary>
    /// Five frames to load, then two Return presses with 60 frames each. This leaves the keyboard
    /// on the mode list that ToLobby steps through.
    /// </summary>
    private static void Start(CustomRuntimePlatforms platform = CustomRuntimePlatforms.Standalone)
    {
        Game.Start(platform);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60");
    }

    /// <summary>From the title into the lobby with the mode rights steps to the right and its options keys.</summary>
    private static void ToLobby(int modeRights, params string[] options)
    {
        Start();
        // Judging by the tests, 0 steps gives Last Man Standing, 1 Score Attack, 2 Gladiator, 3
        // King of the Hill, 4 Heart Throb, 7 UFO and 8 Ball. On Wii, 5 gives Heart Drop and 6 Bomb
        // Attack.
        for (int i = 0; i < modeRights; i++)
        {
            Play("RightArrow", "wait 20");
        }
        Play("Return", "wait 60");
        // Each option key gets five frames, then Return with 60 frames leaves the options.
        foreach (string key in options)
        {
            Play(key, "wait 5");
        }
        Play("Return", "wait 60");
    }

    /// <summary>The keyboard and an AI ready in the lobby, started, the first level of world 1 loaded and played.</summary>
    private static void ToMatch(int modeRights, params string[] options)
    {
        ToLobby(modeRights, options);
        // Return joins the keyboard and Equals adds an AI. The next Returns take the keyboard
        // through its ready stages, then start the lobby and pick from level select. The last 400
        // frames cover loading and the count-in.
        Play("Return", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Return", "wait 5", "Return", "wait 60",
            "Return", "wait 60", "Return", "wait 400");
    }

    private static void Hits(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each hit is followed by 70 frames, so the heart's owner can be hurt again. VS8 shows
            // that two hits with no wait cost only one life.
            Play("trigger Player1/Tusk Player2/Heart", "wait 70");
        }
    }

    private static Player P(int number)
    {
        // Defeated players are included so tests can still read a beaten opponent. First throws if
        // no player has that number.
        return PlayerManager.ActiveAndDefeatedPlayers.First(p => p.PlayerNumber == number);
    }

    private static int Rank(int playerNumber)
    {
        // Ranks are read from the result objects on the win screen, so this only works once
        // results are shown.
        return UnityEngine.Object.FindObjectsOfType<PlayerResultsObject>().First(r => r.PlayerNumber == playerNumber).Rank;
    }

    [Theory]
    [InlineData(CustomRuntimePlatforms.Standalone, "Pad.A", "Pad.RB", AssignedControlType.GamePad)]
    [InlineData(CustomRuntimePlatforms.PS4, "Pad.Cross", "Pad.R1", AssignedControlType.PS4GamePad)]
    [InlineData(CustomRuntimePlatforms.XBox, "Pad.A", "Pad.RB", AssignedControlType.XboxOne)]
    [InlineData(CustomRuntimePlatforms.Wii, "Pad.A", "Pad.Plus", AssignedControlType.WiiGamePad)]
    public void VS1_EachPlatformsPadWorksTheMenusAndJoins(CustomRuntimePlatforms platform, string confirm, string addAI, AssignedControlType type)
    {
        Game.Start(platform);
        // Four confirm presses reach player select, and the fifth joins the pad. The add-AI button
        // then adds one AI.
        Play("wait 5", confirm, "wait 60", confirm, "wait 60", confirm, "wait 60", confirm, "wait 60", confirm, "wait 5", addAI, "wait 5");

        Assert.Equal("PlayerSelect", GameHost.CurrentScreen);
        // The pad that joined first comes first, then the AI.
        Assert.Equal(new[] { type, AssignedControlType.AI }, PlayerControlManager.ActivePlayerControls.Select(c => c.ControllerType));
        if (platform == CustomRuntimePlatforms.Wii)
        {
            Play("Pro1.A", "wait 5", "Remote1.A", "wait 5");
            Assert.Equal(new[] { AssignedControlType.WiiUProController, AssignedControlType.Wiimote },
                PlayerControlManager.ActivePlayerControls.Skip(2).Select(c => c.ControllerType));
            // The Pro Controller's menus go by its left stick only.
            GameHost.HoldSticks("Pro1", new Vector2(1, 0), Vector2.zero, 1);
            Assert.Equal("Crown", MainScene.Lobby.SelectItems[2].Settings._HeadCostume.Title);
            // The GamePad's d-pad turns a whole turn, as the keyboard's arrows do.
            GameHost.SetInput("Pad.Left", true);
            GameHost.RunFrame();
            float turn;
            // CheckLeft gives a full turn of 1 for the held d-pad.
            Assert.True(PlayerControlManager.ActivePlayerControls[0].CheckLeft(out turn));
            Assert.Equal(1f, turn);
        }
    }

    [Fact]
    public void VS2_LobbyJoinsLeavesDressesAndStartsByItsRules()
    {
        ToLobby(0);
        System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
        EngineHost.Log += (kind, text) => { if (kind == "Error") errors.Add(text); };
        // Return joins the keyboard, RightArrow steps its costume to Crown, and C changes its
        // colour.
        Play("Return", "wait 5", "RightArrow", "wait 5", "C", "wait 5");
        PlayerReadyUp slot = MainScene.Lobby.SelectItems[0];
        Assert.Equal("PlayerShowControlState", slot.GetCurrentStateName());
        Assert.Equal("Crown", slot.Settings._HeadCostume.Title);
        PlayerColors first = slot.Settings._Color;
        // The second C gives a different colour object, and the Returns and RightArrow after it
        // finish the keyboard's slot.
        Play("C", "wait 5", "Return", "wait 5", "RightArrow", "wait 5", "Return", "wait 5", "Return", "wait 5");
        Assert.NotSame(first, slot.Settings._Color);
        Assert.Equal("PlayerSelect", GameHost.CurrentScreen);

        // A push held over frames, as a real one is, steps once.
        Play("Pad.A", "wait 5", "hold Pad.Right 2", "wait 5");
        Assert.Equal("Crown", MainScene.Lobby.SelectItems[1].Settings._HeadCostume.Title);
        // The keyboard leaves from its ready stage and joins again.
        Play("Backspace", "wait 5", "Backspace", "wait 5", "Backspace", "wait 5", "Return", "wait 5", "Return", "wait 5", "Return", "wait 5");
        Assert.Empty(errors);
        // Pad.B removes the pad, Equals twice adds two AIs, and Minus removes one. That leaves the
        // keyboard (Arrows) and one AI.
        Play("Pad.B", "wait 5", "Equals", "wait 5", "Equals", "wait 5", "Minus", "wait 5");
        Assert.Equal(new[] { AssignedControlType.Arrows, AssignedControlType.AI }, PlayerControlManager.ActivePlayerControls.Select(c => c.ControllerType));
        Play("Return", "wait 60");
        Assert.Equal("LevelSelect", GameHost.CurrentScreen);
    }

    [Fact]
    public void VS3_ModeOptionsSetTheMatch()
    {
        // These keys set team mode, 5 lives, a 60 time option and 2 rounds, while the mode stays
        // Last Man Standing.
        ToLobby(0, "RightArrow", "DownArrow", "RightArrow", "DownArrow", "LeftArrow", "DownArrow", "RightArrow");
        Assert.Equal(MatchType.LastManStanding, MatchOptions.CurrentMatchType);
        Assert.True(PlayerSettingsContainer.IsInTeamMode);
        Assert.Equal(5, MatchOptions.GameLives);
        Assert.Equal(60, MatchOptions.GameTimeOption);
        Assert.Equal(2, MatchOptions.Rounds);
    }

    [Fact]
    public void VS4_LevelListFollowsTheModeAndRandomLoadsOne()
    {
        ToLobby(1);
        // In Score Attack the level list leaves out Level_Caves.
        Play("Return", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Return", "wait 5", "Return", "wait 60", "RightArrow", "wait 30", "Return", "wait 60");
        Assert.DoesNotContain(MainScene.LevelScreen.GetComponentsInChildren<LevelSelectMenuItem>(), i => i.name == "Level_Caves");
        // Going back and stepping left twice reaches random selection. It loads a level whose
        // match type includes the Score Attack flag.
        Play("Backspace", "wait 60", "LeftArrow", "wait 30", "LeftArrow", "wait 30", "Return", "wait 400");
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        Assert.True(RandomLevelSelector.IsUsingRandomLevelSelection);
        Assert.Equal(MatchType.ScoreAttack, LevelSelect.CurrentLevel.MatchType & MatchType.ScoreAttack);
    }

    [Fact]
    public void VS5_PreGameSpawnsThePlayersAndCountsIn()
    {
        ToMatch(0);
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        Assert.Equal(2, PlayerManager.ActivePlayers.Count);
        Assert.Equal("VS_Arena", SingletonBase<LevelManager>.Instance.CurrentLevel.Title);
        // The AI narwhal carries the AIPlayer tag.
        Assert.True(P(2).CompareTag("AIPlayer"));
    }

    [Fact]
    public void VS6_TheKeyboardNarwhalFliesTheWayItFacesAndGlidesToAStop()
    {
        ToMatch(0);
        Vector3 before = P(1).GetPlayerPosition();
        // Holding UpArrow for 60 frames carries player 1 more than 10 units left, with less than 1
        // unit of drift up or down.
        Play("hold UpArrow 60");
        // Spawned on the right, it faces left.
        Vector3 after = P(1).GetPlayerPosition();
        Assert.True(after.x < before.x - 10f && Mathf.Abs(after.y - before.y) < 1f);
        // After 180 frames of gliding it has stopped: it moves less than 0.1 over the next 30
        // frames.
        Play("wait 180");
        Vector3 glided = P(1).GetPlayerPosition();
        Play("wait 30");
        Assert.True((P(1).GetPlayerPosition() - glided).magnitude < 0.1f);
    }

    [Fact]
    public void VS18_TheReefsPiecesPushHurtAndRunOnTheirTimers()
    {
        // The option keys and the two LeftArrow steps in level select lead to the Reef level,
        // checked by title.
        ToLobby(0, "DownArrow", "RightArrow");
        Play("Return", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Return", "wait 5", "Return", "wait 60",
            "LeftArrow", "wait 30", "LeftArrow", "wait 30", "Return", "wait 60", "Return", "wait 400");
        Assert.Equal("VS_Reef", SingletonBase<LevelManager>.Instance.CurrentLevel.Title);
        Vector3 block = GameHost.Find("MovingBlock").transform.position;
        // The damping bubble slows a narwhal propelling inside it, which does not shoot off on leaving; outside, the
        // same thrust carries it further.
        Vector3 start = P(1).GetPlayerPosition();
        // All three body sections are put in the bubble, so the whole narwhal is damped while it
        // thrusts for 20 frames.
        Play("trigger Player1/Body/Section0 Damping", "trigger Player1/Body/Section1 Damping", "trigger Player1/Body/Section2 Damping", "hold UpArrow 20");
        float damped = (P(1).GetPlayerPosition() - start).magnitude;
        Play("untrigger Player1/Body/Section0 Damping", "untrigger Player1/Body/Section1 Damping", "untrigger Player1/Body/Section2 Damping", "wait 60");
        Vector3 left = P(1).GetPlayerPosition();
        Play("hold UpArrow 20");
        // Leaving the bubble adds less than 5 units to the damped run, while the same 20-frame
        // thrust outside goes more than 2 units further than it did inside.
        Assert.True((left - start).magnitude < damped + 5f && (P(1).GetPlayerPosition() - left).magnitude > damped + 2f);
        // The wind blows the narwhal up; a gravity zone pulls the section inside it down while it stays.
        start = P(1).GetPlayerPosition();
        Play("trigger Player1/Body/Section0 Wind", "wait 10", "untrigger Player1/Body/Section0 Wind");
        Assert.True(P(1).GetPlayerPosition().y > start.y + 1f);
        Transform s0 = GameHost.Find("Player1/Body/Section0").transform, s1 = GameHost.Find("Player1/Body/Section1").transform;
        // The sag is the height gap between the first two sections before the gravity zone pulls
        // the first one down.
        float sag = s0.position.y - s1.position.y;
        Play("trigger Player1/Body/Section0 Gravity", "wait 30", "untrigger Player1/Body/Section0 Gravity");
        Assert.True(s0.position.y - s1.position.y < sag - 0.5f);
        Play("collide Player1/Body/Section0 Spikes");
        // Spikes take one life, leaving 4.
        Assert.Equal(4, P(1).Lives);
        Vector3 before = P(1).GetPlayerPosition();
        // The 70 frames come after the spike hit, before the bumper push. The electricity and lava
        // below also follow waits before they hurt.
        Play("wait 70", "collide Player1/Body/Section0 Bumper", "wait 10");
        Assert.True((P(1).GetPlayerPosition() - before).magnitude > 1f);
        // The first collision leaves the glass in place, and the second breaks it.
        GameHost.Collide(GameHost.Find("Player1/Body/Section0"), GameHost.Find("Glass"), new Vector3(10, 0, 0));
        Play("wait 5");
        Assert.NotNull(GameHost.Find("Glass"));
        GameHost.Collide(GameHost.Find("Player1/Body/Section0"), GameHost.Find("Glass"), new Vector3(10, 0, 0));
        Play("wait 5");
        Assert.Null(GameHost.Find("Glass"));
        bool beamSeen = false;
        // The beam switches on over time, so the loop checks each frame for up to 240 frames and
        // stops at the first sight of it.
        for (int i = 0; i < 240 && !beamSeen; i++)
        {
            Play("wait 1");
            beamSeen = GameHost.Find("Electricity/Beam") != null;
        }
        Assert.True(beamSeen);
        Play("collide Player1/Body/Section0 Electricity/Beam");
        Assert.Equal(3, P(1).Lives);
        // The block has moved on its own since the level started.
        Assert.NotEqual(block, GameHost.Find("MovingBlock").transform.position);
        Play("wait 70", "collide Player1/Body/Section0 Lava");
        Assert.Equal(2, P(1).Lives);
    }

    [Fact]
    public void VS7_TheAINarwhalSteersOnItsOwn()
    {
        ToMatch(0);
        Vector3 before = P(2).GetPlayerPosition();
        Play("wait 120");
        Assert.True(P(2).GetComponent<AIPlayer>().enabled);
        Assert.True((P(2).GetPlayerPosition() - before).magnitude > 1f);
        // Entering a level node, it asks the path finder for the next node towards its target (Player1, by Node0).
        Play("trigger Player2/Body/Section0 Node1");
        Assert.Equal("Node0", P(2).GetComponent<AIPlayer>().TargetNode.name);
        // The node the game reads as Player1 (its child 1) goes with it: Player1 flies off its spawn, and Player2 beside
        // it heads straight for that node.
        Play("hold UpArrow 15", "wait 90");
        // This puts player 2 three units above player 1 before it enters the node again.
        P(2).transform.position += P(1).GetPlayerPosition() + new Vector3(0, 3, 0) - P(2).GetPlayerPosition();
        Play("trigger Player2/Body/Section0 Node1");
        // The target node is now player 1's child 1, so it follows player 1.
        Assert.Same(P(1).transform.GetChild(1).gameObject, P(2).GetComponent<AIPlayer>().TargetNode.gameObject);
    }

    [Fact]
    public void VS8_ATuskInAHeartCostsALifeOnce()
    {
        ToMatch(0);
        Play("trigger Player1/Tusk Player2/Heart", "trigger Player1/Tusk Player2/Heart");
        Assert.Equal(2, P(2).Lives);
        Assert.True(P(2).IsInvulnerable);
    }

    [Fact]
    public void VS9_LastManStandingEndsWithTheWinnerOnTop()
    {
        ToMatch(0);
        // Three spaced hits use up player 2's three lives.
        Hits(3);
        Assert.True(P(2).IsDefeated);
        Play("wait 300");
        Assert.Equal("VersusWinScreen", GameHost.CurrentScreen);
        Assert.Equal(1, Rank(1));
        Assert.Equal(2, Rank(2));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void VS10_VS11_ScoreAttackAndGladiatorEndAtTheScore(int modeRights)
    {
        ToMatch(modeRights);
        // Score Attack needs 5 hits and Gladiator 6, and both end with player 1 on a score of 5.
        Hits(modeRights == 1 ? 5 : 6);
        Assert.Equal(5, P(1).Score);
        Assert.True(MatchTypeController.CurrentMatchType.IsDone);
    }

    [Fact]
    public void VS12_KingOfTheHillScoresTheZoneHolder()
    {
        ToMatch(3);
        // Touching the tag spot and waiting 180 frames gives a score of 3, and 130 frames more end
        // the match.
        Play("collide Player1/Body/Section0 TagSpot", "wait 180");
        Assert.Equal(3, P(1).Score);
        Play("wait 130");
        Assert.True(MatchTypeController.CurrentMatchType.IsDone);
    }

    [Fact]
    public void VS13_HeartThrobScoresTheGauntletLeader()
    {
        ToMatch(4);
        System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
        EngineHost.Log += (kind, text) => { if (kind == "Error") errors.Add(text); };
        // Player2 pierces the leader and takes the gauntlet.
        Play("trigger Player1/Body/Section0 Gauntlet", "wait 130", "trigger Player2/Tusk Player1/Heart", "wait 310");
        Assert.Equal(5, P(2).Score);
        Assert.True(MatchTypeController.CurrentMatchType.IsDone);
        Assert.Empty(errors);
    }

    /// <summary>On wii, the GamePad readies as the dropper/bomber and Pro Controllers join, for the mode rights steps.</summary>
    private static void ToWiiMatch(int modeRights, string optionKey, params string[] pros)
    {
        Game.Start(CustomRuntimePlatforms.Wii);
        // On Wii, Pad.Right steps through the modes and Pad.A picks, as the arrows and Return do
        // on the keyboard. An option key may follow.
        Play("wait 5", "Pad.A", "wait 60", "Pad.A", "wait 60");
        for (int i = 0; i < modeRights; i++)
        {
            Play("Pad.Right", "wait 20");
        }
        Play("Pad.A", "wait 60");
        if (optionKey != null)
        {
            Play(optionKey, "wait 5");
        }
        Play("Pad.A", "wait 60", "Pad.A", "wait 5");
        foreach (string pro in pros)
        {
            // Each Pro Controller is pressed three times, five frames apart, which joins and
            // readies it.
            Play(pro, "wait 5", pro, "wait 5", pro, "wait 5");
        }
        // The first Pro Controller's press and the last two GamePad presses start the match. Then
        // 400 frames cover loading and the count-in.
        Play(pros[0], "wait 60", "Pad.A", "wait 60", "Pad.A", "wait 400");
    }

    private static void Drag(int x, int y, int frames)
    {
        // This sets the pointer to screen pixel (x, y), then drags it there for the given number
        // of frames.
        Program.Commands["pointer"](new[] { "pointer", x.ToString(), y.ToString() });
        Program.Commands["drag"](new[] { "drag", frames.ToString() });
    }

    [Fact]
    public void VS14_HeartDropNarwhalsCatchTheGamePadsHearts()
    {
        ToWiiMatch(5, null, "Pro1.A");
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        // Passing true includes inactive components, so the Heart Drop controller is found even if
        // its object is off.
        BaseScoreController scores = MainScene.Managers.GetComponentsInChildren<MatchTypeHeartDrop>(true)[0].ScoreController;
        int told = 0;
        UnityEngine.Object.FindObjectOfType<HeartDropPlayer>().HeartActiveStateFinished += heart => told++;
        // Over the level's AI node at (0, 10).
        Drag(960, 810, 60);
        Play("wait 300");
        // A heart dropped over the AI node scores one point for the GamePad.
        Assert.Equal(1, scores.GetCurrentScore(HeartDropPlayerPointType.Gamepad));
        for (int i = 0; i < 5; i++)
        {
            // Five drags towards the narwhal, each followed by player 1 entering the target area,
            // score 5 for the narwhals.
            Drag(800, 500, 60);
            Play("trigger Player1/Body/Section0 HeartDropTargetArea(Clone)", "wait 60");
        }
        Assert.Equal(5, scores.GetCurrentScore(HeartDropPlayerPointType.Narwhal));
        // Each heart's end is told once, not again when the heart goes.
        Assert.Equal(6, told);
        Play("wait 400");
        Assert.Equal("HeartDropScoreScreen", GameHost.CurrentScreen);
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<NarwhalsPodium>()[0].Rank);
    }

    [Fact]
    public void VS15_BombAttackBombsEachNarwhalToTheEnd()
    {
        ToWiiMatch(6, "Pad.Left", "Pro1.A", "Pro2.A");
        // Compared within 0.5 units, player 1 starts at (16, 0, 0).
        Assert.Equal(new Vector3(16, 0, 0), P(1).transform.position, new Vector3Comparer());
        Drag(1392, 621, 40);
        Play("wait 60");
        // The drag drops a bomb, which is active within 60 frames.
        Assert.Equal("BombActiveState", UnityEngine.Object.FindObjectsOfType<BombObject>()[0].GetCurrentStateName());
        Play("wait 180");
        Assert.True(P(1).IsDefeated);
        Drag(744, 621, 40);
        Play("wait 300");
        Assert.Equal("HeartDropScoreScreen", GameHost.CurrentScreen);
        // The MVP list holds a single colour.
        Assert.Single(MVPScoreDetails.MVPColors);
        Play("wait 100");
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<HeartDropResultPodium>().First(p => !(p is NarwhalsPodium)).Rank);
    }

    private class Vector3Comparer : System.Collections.Generic.IEqualityComparer<Vector3>
    {
        /// <summary>
        /// Vectors count as equal within 0.5 units. The hash is the same for all of them, since
        /// vectors that count as equal must share a hash.
        /// </summary>
        public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude < 0.5f; }
        public int GetHashCode(Vector3 v) { return 0; }
    }

    [Fact]
    public void VS16_VS17_UFOSpawnsItsUFOAndBallSwitchesHeartsOffUntilTheTimerEndsIt()
    {
        ToMatch(7);
        Assert.NotNull(PlayerManager.UFOPlayer);
        Assert.Equal(new Vector3(0, 15, 0), PlayerManager.UFOPlayer.transform.position);
        // The second ToMatch starts a whole new game for Ball mode, with options that set a timer.
        ToMatch(8, "DownArrow", "DownArrow", "LeftArrow");
        Assert.Null(GameHost.Find("Player2/Heart"));
        // After 3000 frames the match is still running, and 600 more end it on the timer.
        Play("wait 3000");
        Assert.False(MatchTypeController.CurrentMatchType.IsDone);
        Play("wait 600");
        Assert.True(MatchTypeController.CurrentMatchType.IsDone);
    }

    [Fact]
    public void VS19_TheHUDShowsScores()
    {
        ToMatch(1);
        Hits(1);
        PlayerGUI gui = UnityEngine.Object.FindObjectsOfType<PlayerGUI>().First(g => g.name == "PlayerGUI0");
        // After one hit in Score Attack, player 1's HUD shows 1 /5.
        Assert.Contains("1 /5", string.Join(" ", gui.GetComponentsInChildren<UILabel>().Select(l => l.text)));
    }

    /// <summary>The HUD shown again within the half second its hide waits stays shown.</summary>
    [Fact]
    public void VS19_TheHUDShownAgainSoonAfterAHideStaysShown()
    {
        ToMatch(0);
        IngameGUI hud = UnityEngine.Object.FindObjectOfType<IngameGUI>();
        hud.Hide();
        Play("wait 10");
        hud.Show();
        Play("wait 60");
        Assert.True(hud.gameObject.activeSelf);
    }

    [Fact]
    public void VS20_TheTimerEndsTheMatch()
    {
        // These options set a timer. After 3700 frames the match ends on it, and player 1 still
        // has all 3 lives.
        ToMatch(0, "DownArrow", "DownArrow", "LeftArrow");
        Play("wait 3700");
        Assert.Equal("VersusWinScreen", GameHost.CurrentScreen);
        Assert.Equal(3, P(1).Lives);
    }

    [Fact]
    public void VS21_PauseResumesRestartsAndQuits()
    {
        ToMatch(0);
        Hits(1);
        Play("Escape", "wait 30");
        Assert.Equal("PauseScreen", GameHost.CurrentScreen);
        // The Return resumes, and Escape pauses again. DownArrow and Return ask to restart, and
        // Return confirms.
        Play("Return", "wait 30", "Escape", "wait 30", "DownArrow", "wait 5", "Return", "wait 30");
        Assert.Equal("PauseConfirmation", GameHost.CurrentScreen);
        Play("Return", "wait 400");
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        // The restart gives back the life the hit took.
        Assert.Equal(3, P(2).Lives);
        // Two UpArrow steps and two Returns quit to the title.
        Play("Escape", "wait 30", "UpArrow", "wait 5", "UpArrow", "wait 5", "Return", "wait 30", "Return", "wait 200");
        Assert.Equal("TitleScreen", GameHost.CurrentScreen);
    }

    [Fact]
    public void VS22_RoundsThenTheMatchResultsAndTheSave()
    {
        // On wii, whose save keeps the stats: the GamePad and an AI, two rounds.
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vs22-" + System.IO.Path.GetRandomFileName());
        Game.Start(CustomRuntimePlatforms.Wii, dir);
        // On the GamePad, this walks into versus with the option presses and adds an AI with Plus.
        // It then readies and starts the match.
        Play("wait 5", "Pad.A", "wait 60", "Pad.A", "wait 60", "Pad.A", "wait 60", "Pad.Down", "wait 5", "Pad.Down", "wait 5", "Pad.Down", "wait 5",
            "Pad.Right", "wait 5", "Pad.A", "wait 60", "Pad.A", "wait 5", "Pad.Plus", "wait 5", "Pad.A", "wait 5", "Pad.A", "wait 5", "Pad.A", "wait 60",
            "Pad.A", "wait 60", "Pad.A", "wait 400");
        System.Collections.Generic.List<string> screens = new System.Collections.Generic.List<string>();
        // Subscribing after the start records only the screens shown between the rounds.
        GameHost.ScreenChanged += screens.Add;
        Hits(3);
        Play("wait 600");
        Assert.Equal(new[] { "RoundWinScreen", "PreGameState", "GameScreen" }, screens);
        Hits(3);
        Play("wait 300");
        Assert.Equal("VersusWinScreen", GameHost.CurrentScreen);
        Assert.Equal(1, Rank(1));
        // Started again, the game loads the match counted in its save.
        Game.Start(CustomRuntimePlatforms.Wii, dir);
        Play("wait 5");
        Assert.Equal(1, UserSaving.GameSaveData.Stats[(int)StatName.RoundsOfVersusMode]);
    }

    [Fact]
    public void VS23_PostMatchMenuRematchesAndLeaves()
    {
        ToMatch(0);
        Hits(3);
        // On the results, Return and Return again start a rematch, which gives back the lost
        // lives.
        Play("wait 300", "Return", "wait 60", "Return", "wait 400");
        Assert.Equal("GameScreen", GameHost.CurrentScreen);
        Assert.Equal(3, P(2).Lives);
        Hits(3);
        // The second time, two DownArrow steps before Return leave for mode select.
        Play("wait 300", "Return", "wait 60", "DownArrow", "wait 5", "DownArrow", "wait 5", "Return", "wait 120");
        Assert.Equal("ModeSelect", GameHost.CurrentScreen);
    }
}
