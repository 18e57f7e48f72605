// Versus rules the jobs rest on: A* over the level's nodes, each mode's end and ranking, lives and scores,
// team split and start rules, timer expiry, friendly fire, the reef's glass and force area, the gladiator AI's
// target, a player manager made again.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Tests drive the game in two ways: some build objects by hand through EngineHost and step single
/// frames, others call Game.Start and feed Play scripts of key or pad names with "wait N" frame
/// pauses. They then assert on static state such as MainScene.Lobby, PlayerManager,
/// MatchTypeController.CurrentMatchType and GameHost.CurrentScreen.
/// </summary>
public class VersusRulesTests
{
    [Fact]
    public void AStarTakesTheCheaperRouteThroughTheGraph()
    {
        EngineHost.Reset();
        // A(0,0) links S(-1,0) and M(2,0); both link N(4,0): A-S-N costs 6, A-M-N costs 4.
        GameObject collection = new GameObject("Nodes");
        var nodes = new Dictionary<string, SceneAINode>();
        // On the x axis, A to S is 1 and S to N is 5, while A to M is 2 and M to N is 2, which
        // gives the 6 and 4 above.
        foreach (var (name, x) in new[] { ("A", 0f), ("S", -1f), ("M", 2f), ("N", 4f) })
        {
            GameObject go = new GameObject(name);
            go.transform.parent = collection.transform;
            go.transform.position = new Vector3(x, 0, 0);
            go.AddComponent<SphereCollider>();
            nodes[name] = go.AddComponent<SceneAINode>();
        }
        // Each call adds the edge in both directions and creates a neighbour list on first use, so
        // the graph is undirected. Linking the same pair twice would add duplicate entries.
        void Link(string a, string b)
        {
            (nodes[a].NeighboringNodes ??= new List<SceneAINode>()).Add(nodes[b]);
            (nodes[b].NeighboringNodes ??= new List<SceneAINode>()).Add(nodes[a]);
        }
        Link("A", "S"); Link("A", "M"); Link("S", "N"); Link("M", "N");
        PathFinder finder = new GameObject("PathFinder").AddComponent<PathFinder>();
        finder.SceneNodesCollection = collection;
        // The node collection is assigned before this frame runs, so the PathFinder gets a frame
        // with it in place before the query below.
        EngineHost.RunFrame();

        // Only the next node after the start is returned, not the whole path, so getting M back
        // shows the cost-4 route was chosen. The start position, zero, is A's own position.
        Assert.Same(nodes["M"], finder.GetNextNodeOnPath(Vector3.zero, nodes["A"], nodes["N"]));
        // A node added at run time (a player's) gets its own id, not the first level node's.
        SceneAINode added = finder.AddSceneAINode(new GameObject("PlayerNode"));
        // The collection holds four level nodes, so the runtime node is expected to get id 4, one
        // past them.
        Assert.Equal(4, added.identifier);
    }

    [Fact]
    public void TeamModeStartsOnlyWithTwoTeams()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "RightArrow", "wait 5", "Return", "wait 60",
            "Return", "wait 5", "Return", "wait 5", "Pad.A", "wait 5", "Pad.A", "wait 5", "Return", "wait 5", "Pad.A", "wait 5", "Return", "wait 5");
        // After the first script, slot 1 is red and Return has not left PlayerSelect.
        Assert.Equal(TeamColor.Red, MainScene.Lobby.SelectItems[1].Settings._Team);
        Assert.Equal("PlayerSelect", GameHost.CurrentScreen);
        // Pad.B backs the pad out of its choice and Pad.Right moves it to the other team, so the
        // same Return now reaches LevelSelect.
        Play("Pad.B", "wait 5", "Pad.Right", "wait 5", "Pad.A", "wait 5", "Return", "wait 60");
        Assert.Equal(TeamColor.Blue, MainScene.Lobby.SelectItems[1].Settings._Team);
        Assert.Equal("LevelSelect", GameHost.CurrentScreen);
    }

    /// <summary>
    /// Pad 1 takes a team colour, then a free-for-all colour; back in team mode the keyboard joins first and takes the
    /// released team colour: pad 1's team stage then gives it another.
    /// </summary>
    [Fact]
    public void ATeamColourTakenWhileItsSlotWasAwayIsNotTakenBack()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 20", "RightArrow", "wait 5", "Return", "wait 60",
            "Pad.A", "wait 5", "Pad.A", "wait 5", "Pad.A", "wait 5", "hold Backspace 60", "wait 60",
            "LeftArrow", "wait 5", "Return", "wait 60", "Pad.A", "wait 5", "Pad.A", "wait 5", "hold Backspace 60", "wait 60",
            "RightArrow", "wait 5", "Return", "wait 60", "Return", "wait 5", "Return", "wait 5", "Pad.A", "wait 5");
        // Slot 0, the keyboard, must have gone past its team stage to the costume state, and its
        // colour must differ from pad 1's.
        Assert.Equal("PlayerCostumeState", MainScene.Lobby.SelectItems[0].GetCurrentStateName());
        Assert.NotSame(MainScene.Lobby.SelectItems[1].Settings._Color, MainScene.Lobby.SelectItems[0].Settings._Color);
    }

    /// <summary>With the red team full, the fourth player's team stage puts it on the team whose colour it gives.</summary>
    [Fact]
    public void AFourthPlayerJoinsTheTeamWhoseColourItGets()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 20", "RightArrow", "wait 5", "Return", "wait 60",
            "Return", "wait 5", "Return", "wait 5", "Pad.A", "wait 5", "Pad.A", "wait 5", "Pad2.A", "wait 5", "Pad2.A", "wait 5",
            "Pad3.A", "wait 5", "Pad3.A", "wait 5");
        PlayerReadyUp fourth = MainScene.Lobby.SelectItems[3];
        Assert.Equal(TeamColor.Blue, fourth.Settings._Team);
        // The test checks both the team and the body colour, so a slot that gets blue's colour
        // while staying on red fails.
        Assert.Equal(PlayerColorContainer.GetPrimaryTeamColor(TeamColor.Blue), fourth.Settings._Color.bodyColor);
    }

    /// <summary>A join slot with a waiting sprite and no particle effect (which is optional) starts waiting.</summary>
    [Fact]
    public void AJoinSlotWithoutAParticleEffectStartsWaiting()
    {
        EngineHost.Reset();
        UISprite ready = null;
        EngineHost.BuildScene(() =>
        {
            // No particle effect is assigned to the slot, only the two sprites.
            PlayerSelectObject slot = MainScene.Add<PlayerSelectObject>(null, "Slot");
            slot.waitingUI = MainScene.Add<UISprite>(slot.gameObject, "Waiting");
            slot.readyUI = ready = MainScene.Add<UISprite>(slot.gameObject, "Ready");
        });
        EngineHost.RunFrame();

        // One frame in, the ready sprite is off, which is the waiting state. Only this sprite is
        // checked.
        Assert.False(ready.gameObject.activeSelf);
    }

    [Fact]
    public void EqualScoresShareARank()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "RightArrow", "wait 20", "Return", "wait 60", "Return", "wait 60",
            "Return", "wait 5", "Equals", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Return", "wait 5", "Return", "wait 60",
            "Return", "wait 60", "Return", "wait 400");
        // Players 1 and 3 each land one tusk hit on player 2's heart, with 70 frames after each
        // hit.
        Play("trigger Player1/Tusk Player2/Heart", "wait 70", "trigger Player3/Tusk Player2/Heart", "wait 70");
        Dictionary<int, int> ranking = MatchTypeController.CurrentMatchType.ReportRanking();
        // Ranks are read for indexes 0 to 2. Players 1 and 3 tie on one hit and share rank 1. The
        // next rank skips to 3 rather than 2, because two players sit above player 2.
        Assert.Equal(new[] { 1, 3, 1 }, new[] { ranking[0], ranking[1], ranking[2] });
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void BombAttackNarwhalsHurtEachOtherOnlyWithFriendlyFire(bool friendlyFire, int livesLeft)
    {
        Game.Start(CustomRuntimePlatforms.Wii);
        Play("wait 5", "Pad.A", "wait 60", "Pad.A", "wait 60");
        for (int i = 0; i < 6; i++)
        {
            Play("Pad.Right", "wait 20");
        }
        Play("Pad.A", "wait 60", "Pad.Left", "wait 5");
        // Only the friendly-fire case moves through the menu to change that option before
        // confirming.
        if (friendlyFire)
        {
            Play("Pad.Down", "wait 5", "Pad.Down", "wait 5", "Pad.Down", "wait 5", "Pad.Right", "wait 5");
        }
        Play("Pad.A", "wait 60", "Pad.A", "wait 5", "Pro1.A", "wait 5", "Pro1.A", "wait 5", "Pro1.A", "wait 5",
            "Pro2.A", "wait 5", "Pro2.A", "wait 5", "Pro2.A", "wait 5", "Pro1.A", "wait 60", "Pad.A", "wait 60", "Pad.A", "wait 400");
        // The setting is checked before the hit, so a failure at the lives check points at the
        // damage rule and not at the menu script.
        Assert.Equal(friendlyFire, PlayerSettingsContainer.IsFriendlyFireEnabled);
        Play("trigger Player1/Tusk Player2/Heart", "wait 5");
        // With friendly fire off, the hit leaves player 2 with 1 life. With it on, the same hit
        // takes that to 0. The search uses ActiveAndDefeatedPlayers rather than ActivePlayers.
        Assert.Equal(livesLeft, PlayerManager.ActiveAndDefeatedPlayers.Find(p => p.PlayerNumber == 2).Lives);
    }

    [Fact]
    public void LastManStandingRanksDeadTeamsByTheirDeathOrderEveryTime()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "RightArrow", "wait 5", "DownArrow", "wait 5",
            "LeftArrow", "wait 5", "Return", "wait 60", "Return", "wait 5", "Return", "wait 5", "Pad.A", "wait 5", "Pad.A", "wait 5",
            "Pad.Right", "wait 5", "Pad.Right", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Pad.A", "wait 5");
        // Each of the three slots must be on its own team before the match starts, so each death
        // removes a whole team.
        Assert.Equal(new[] { TeamColor.Red, TeamColor.Green, TeamColor.Blue }, MainScene.Lobby.SelectItems.Take(3).Select(slot => slot.Settings._Team));
        // Player 3 dies first, then player 2, leaving player 1. The 300-frame wait gives the match
        // time to end.
        Play("Return", "wait 60", "Return", "wait 60", "Return", "wait 400",
            "trigger Player1/Tusk Player3/Heart", "wait 70", "trigger Player1/Tusk Player2/Heart", "wait 300");
        Assert.Equal("VersusWinScreen", GameHost.CurrentScreen);
        // Ordered by player number, the ranks are 1, 2, 3: the survivor first, then the last to
        // die, then the first to die.
        Assert.Equal(new[] { 1, 2, 3 }, Object.FindObjectsOfType<PlayerResultsObject>().OrderBy(r => r.PlayerNumber).Select(r => r.Rank));
        // A second ReportRanking call after the win screen must give the same ranks as the first.
        Dictionary<int, int> again = MatchTypeController.CurrentMatchType.ReportRanking();
        Assert.Equal(new[] { 1, 2, 3 }, new[] { again[0], again[1], again[2] });
    }

    [Fact]
    public void GladiatorsAILeaderTargetsAnotherNarwhal()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "RightArrow", "wait 20", "RightArrow", "wait 20", "Return", "wait 60", "Return", "wait 60",
            "Return", "wait 5", "Equals", "wait 5", "Return", "wait 5", "Return", "wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 400",
            "trigger Player2/Tusk Player1/Heart", "wait 5");
        Player leader = PlayerManager.ActivePlayers.First(p => p.PlayerNumber == 2);
        MatchTypeController.CurrentMatchType.ChooseAITarget(leader.GetComponent<AIPlayer>());
        // The leader's target must be player 1's narwhal, not itself.
        Assert.Same(PlayerManager.ActivePlayers.First(p => p.PlayerNumber == 1).gameObject, leader.GetComponent<AIPlayer>().TargetObject);
    }

    [Fact]
    public void TheReefsGlassShattersOnceAndABurstAreaPushesOnce()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "Return", "wait 5", "Equals", "wait 5",
            "Return", "wait 5", "Return", "wait 5", "Return", "wait 60", "LeftArrow", "wait 30", "LeftArrow", "wait 30", "Return", "wait 60", "Return", "wait 400");
        List<string> errors = new List<string>();
        // Only exceptions are collected, so warnings or other logs from the collisions do not fail
        // the test.
        EngineHost.Log += (kind, text) => { if (kind == "Exception") errors.Add(text); };
        // The spikes (no rigidbody) touching the glass take no hit; a hit leaves one, and a fast one shatters it once.
        Play("collide Glass Spikes", "collide Player1/Body/Section0 Glass");
        // This second hit carries a velocity of 20 on x. The single shatter effect checked below
        // is the fast hit's.
        GameHost.Collide(GameHost.Find("Player1/Body/Section0"), GameHost.Find("Glass"), new Vector3(20, 0, 0));
        Play("wait 1");
        Assert.Empty(errors);
        // Exactly one shatter particle system must exist, so a second shatter or none at all
        // fails.
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("_ShatterPrefab"));
        // Set to burst, the wind pushes on entering only: the narwhal staying inside slows.
        GameHost.Find("Wind").GetComponent<ForceArea>().IsBurstForce = true;
        Transform narwhal = GameHost.Find("Player1/Body/Section0").transform;
        float y0 = narwhal.position.y;
        Play("trigger Player1/Body/Section0 Wind", "wait 10");
        float y1 = narwhal.position.y;
        Play("wait 10");
        // Movement over the second 10 frames must be smaller than over the first 10. For example,
        // a rise of 2 then 0.5 passes, while a steady push of 2 and 2 fails.
        Assert.True(narwhal.position.y - y1 < y1 - y0);
    }

    [Fact]
    public void APlayerManagerMadeAgainAddsEachPlayerOnce()
    {
        Game.Start(CustomRuntimePlatforms.Standalone);
        Play("wait 5");
        // As a scene reload does: the manager goes, and a new one comes.
        Object.Destroy(MainScene.Managers.GetComponent<PlayerManager>());
        Play("wait 1");
        MainScene.Managers.AddComponent<PlayerManager>();
        Play("Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "Return", "wait 60", "Return", "wait 5", "Equals", "wait 5",
            "Return", "wait 5", "Return", "wait 5", "Return", "wait 60", "Return", "wait 60", "Return", "wait 400");
        // Two players join. An extra entry would show a player added twice, through the destroyed
        // manager and the new one.
        Assert.Equal(2, PlayerManager.ActivePlayers.Count);
    }
}
