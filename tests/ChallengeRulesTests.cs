// Challenge rules the jobs rest on: medal thresholds, the binary save's high-score/version order and the
// stale-version check, the run clock with its penalty seconds, time formats.
using System.IO;
using UnityEngine;
using Xunit;

public class ChallengeRulesTests
{
    /// <summary>Starts the game on platform with its data in dir (kept across a restart) and lets the save load.</summary>
    private static void Boot(CustomRuntimePlatforms platform, string dir)
    {
        Game.Start(platform, dir);
        GameHost.RunFrames(10);
    }

    private static string NewDir()
    {
        return Path.Combine(Path.GetTempPath(), "ch-rules-" + Path.GetRandomFileName());
    }

    [Theory]
    [InlineData(-1f, MedalType.none)]
    [InlineData(10f, MedalType.platinum)]
    [InlineData(10.001f, MedalType.gold)]
    [InlineData(20f, MedalType.silver)]
    [InlineData(30f, MedalType.bronze)]
    [InlineData(30.5f, MedalType.none)]
    public void MedalIsTheBestThresholdTheTimeIsWithin(float time, MedalType expected)
    {
        Boot(CustomRuntimePlatforms.Wii, NewDir());
        // CH_OBS_01 ships with 10 / 15 / 20 / 30 seconds; no time (-1 here) earns none.
        MedalTimes medals = ChallengeLevelManager.GetLevelFromID(1).medalTimes;

        Assert.Equal(expected, medals.GetMedalType(time < 0 ? (float?)null : time));
    }

    [Fact]
    public void BinarySaveKeepsScoresWithTheirVersionsAndAStaleVersionDropsTheBest()
    {
        string dir = NewDir();
        Boot(CustomRuntimePlatforms.Wii, dir);
        ChallengeScoreController scores = ChallengeScoreController.Instance;
        scores.SetLevelScore(12, 40f, false);
        scores.SetLevelScore(2, 21.25f, false);
        scores.SetLevelScore(10, 9.0166f, false);
        // Level 2's best was set on an older version of the level.
        UserSaving.GameSaveData.LevelVersions[2] = 0;
        UserSaving.Save();

        Boot(CustomRuntimePlatforms.Wii, dir);
        scores = ChallengeScoreController.Instance;
        SaveData save = UserSaving.GameSaveData;
        Assert.Equal(new[] { 12, 2, 10 }, save.HighScores.Keys);
        Assert.Equal(new[] { 1, 0, 1 }, new[] { save.LevelVersions[12], save.LevelVersions[2], save.LevelVersions[10] });
        Assert.Equal(21.25f, scores.GetLevelScore(2));
        // The best reads back as the results screen showed it.
        Assert.Equal("09.017", StringFormatter.FormatGameTime(scores.GetLevelScore(10).Value));

        scores.CheckSaveVersions();

        Assert.Null(scores.GetLevelScore(2));
        Assert.Equal(-1000, UserSaving.GameSaveData.HighScores[2]);
        Assert.Equal(40f, scores.GetLevelScore(12));
    }

    [Fact]
    public void RunClockAddsPenaltySecondsAndARestartBeginsAtZero()
    {
        EngineHost.Reset();
        GameTimerChallengeMode timer = new GameObject("Timer").AddComponent<GameTimerChallengeMode>();
        EngineHost.RunFrame();
        timer.StartTimer(true);
        for (int i = 0; i < 60; i++) EngineHost.RunFrame();

        timer.AddPenaltyTime(3);

        Assert.Equal(4f, timer.GetTimeInSeconds(), 2);
        Assert.Equal(1f, timer.GetTimeInSecondsMinusPenalties(), 2);
        // Stopped half a second before the restart (a death): the new run still starts at zero.
        timer.Stop();
        for (int i = 0; i < 30; i++) EngineHost.RunFrame();
        timer.StartTimer(true);
        Assert.Equal(0f, timer.GetTimeInSeconds());
    }

    [Theory]
    [InlineData(75.5f, "1:15.500", "1:15.50")]
    [InlineData(5.05f, "05.050", "05.05")]
    [InlineData(3.066f, "03.066", "03.06")]
    public void TimesShowRoundedMillisecondsOrHundredths(float seconds, string full, string less)
    {
        Assert.Equal(full, StringFormatter.FormatGameTime(seconds));
        Assert.Equal(less, StringFormatter.FormatGameTimeLessMillseconds(seconds));
    }
}
