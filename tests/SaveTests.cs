using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MiviTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Saving across restarts, the debug screen and achievements, through the host.</summary>
public class SaveTests : IDisposable
{
    private readonly Player _player = new Player();
    private readonly MiviTraContext _context = new MiviTraContext();

    public void Dispose() => Directory.Delete(_player.DataPath, true);

    /// <summary>The save as a restart reads it; a change is written first, through the game's own code.</summary>
    private MiviTraUser Saved(Action<MiviTraUser> change = null)
    {
        Application.persistentDataPath = _player.DataPath;
        var user = new MiviTraUser();
        user.SetUp();
        if (change == null) return user;
        change(user);
        user.Save();
        return user;
    }

    private static string Text(string path) => GameObject.Find(path)?.GetComponent<Text>().text;

    private string[] Files => Directory.GetFiles(_player.DataPath, "*", SearchOption.AllDirectories);

    private static string Reported(string output) =>
        string.Join(" ", Regex.Matches(output, @"ACHIEVEMENT_ID_(\d+) 100").Select(x => x.Groups[1].Value).OrderBy(x => x));

    // Job: a daily round, full open, Ryo, a guide option and a bought avatar survive a restart, in encrypted files.
    [Fact]
    public void WhatAPlayerDidSurvivesARestartInEncryptedFiles()
    {
        var today = new MiviTraUser().DailyModeKakoiSan().BattleId;
        _player.Boot(GameManager.GameStatus.DailyResult);
        ResultManager.Instance.CurrentBattleId = today;
        ResultManager.Instance.SetDailyResult(17, 0, 0, 0);
        _player.Do("frames 5");
        _player.Boot(GameManager.GameStatus.Debug);
        _player.Do("frames 2", "click Debug/FullOpen", "click Debug/RyoPlus", "click Debug/Close", "frames 40",
            "click Title/Option", "click OptionWindow(Clone)/GuideOff", "click OptionWindow(Clone)/Close", "click Title/Start", "frames 60",
            "click OpeningDemo/Skip", "frames 120", "click BattleMode/Shop", "frames 62",
            "click Lists/Avatar/ShopItem(Clone)[15]", "frames 2", "click YesNoPanel/Yes", "frames 2");

        _player.ToSelect();
        Assert.Equal("13000", Text("Select/Header/Ryo"));
        _player.Do("click BattleMode/Daily");
        Assert.Equal("5100", Text("Select/Header/DailyHiScore"));
        Assert.Equal(new long[] { 116 }, Player.User.UserShopHistoryList);
        _player.Do("click Select/Back", "click BattleMode/Mission", "frames 2");
        Assert.Equal(15, GameObject.Find("Select/KakoiSan/List").transform.childCount);
        _player.Do("click KakoiSan/List/BattleButton01(Clone)", "frames 2", "click Stage/List/StageItem(Clone)", "frames 60");
        var ball = GameObject.FindWithTag("Player").GetComponent<Ball2D>();
        Assert.Equal(("ImgBall17", true), (ball.AvatarName, ball.IsGuideOff));

        Assert.Equal(5, Files.Length);
        Assert.All(Files, file => Assert.False(Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(file))).StartsWith("{\"")));
    }

    // Job: the debug screen clears the save, opens every battle, adds 10000 Ryo, tests an achievement and closes.
    [Fact]
    public void DebugScreenClearsOpensAllAddsRyoTestsAndCloses()
    {
        Saved(user => { user.CalculationRyo(500); user.UserShopHistoryList.Add(101); });
        _player.Boot(GameManager.GameStatus.Debug);
        _player.Do("frames 2", "click Debug/Clear");
        Assert.Empty(Files);
        Assert.Contains("Achievement reported: GOOGLE_PLAY_ACHIEVEMENT_ID_01 0", _player.Do("click Debug/FullOpen", "click Debug/RyoPlus", "click Debug/AchievementTest"));
        _player.Do("click Debug/Close", "frames 40");
        Assert.Equal(GameManager.GameStatus.Title, Player.Status);

        _player.Do("click Title/Start", "frames 60", "click OpeningDemo/Skip", "frames 120", "click BattleMode/Mission", "frames 2");
        Assert.Equal("10000", Text("Select/Header/Ryo"));
        Assert.Equal(15, GameObject.Find("Select/KakoiSan/List").transform.childCount);
        Assert.Empty(Player.User.UserShopHistoryList);
        Assert.All(Player.User.UserMissionDataList, battle => Assert.Equal(
            _context.StageMasterCacheRepository.FindByBattleId(battle.BattleId).Select(x => x.StageId).OrderBy(x => x),
            battle.StageIds.Where(x => x.IsClear).Select(x => x.StageId)));
    }

    private static string Key(UserMissonHistory x) => $"{x.BattleId}/{x.StageId}/{x.Serial}";

    // Guards the battle achievement (every mission played and cleared) and, at fifteen such battles, the all-missions one.
    [Theory]
    [InlineData(1, "", "", "01")]
    [InlineData(1, "1/2/2", "", "")]
    [InlineData(1, "", "1/4/", "")]
    [InlineData(15, "", "", "01 16")]
    [InlineData(15, "15/1/1", "", "01")]
    public void ARoundClearingTheLastMissionsOfABattleReportsItsAchievements(int battles, string uncleared, string unplayed, string expected)
    {
        Saved(user =>
        {
            for (var stageId = 1; stageId < 5; stageId++) user.AddNextStage(1, stageId);
            // Every mission of the first battles cleared but those of battle 1's stage 5, which the round clears.
            var history = Enumerable.Range(1, battles).SelectMany(_context.MissionMasterCacheRepository.FindByBattleId)
                .Select(x => new UserMissonHistory { BattleId = x.BattleId, StageId = x.StageId, Serial = x.Serial, IsClear = true })
                .Where(x => Key(x) != "1/5/" + x.Serial).ToList();
            history.RemoveAll(x => unplayed != "" && Key(x).StartsWith(unplayed));
            history.Where(x => Key(x) == uncleared).ToList().ForEach(x => x.IsClear = false);
            user.UserMissonHistoryList.AddRange(history);
        });
        _player.Boot(GameManager.GameStatus.MissionResult);
        (ResultManager.Instance.CurrentBattleId, ResultManager.Instance.CurrentStageId) = (1, 5);
        // Beaten in 10 s with a 20 combo: every mission of battle 1's last stage.
        ResultManager.Instance.SetMissionResult(1, 5, true, 80, 90, 110, 20, false);

        Assert.Equal(expected, Reported(_player.Do("frames 5")));
    }

    // Guards the daily achievements: a weekday's high score of 5000 or more gives its own, seven such the all-days one.
    [Theory]
    [InlineData(5000, 5000, "17 24")]
    [InlineData(4999, 5000, "")]
    [InlineData(5000, 4999, "17")]
    public void ADailyRoundReportsTheDayAndAllDaysAchievements(int sunday, int saturday, string expected)
    {
        Saved(user =>
        {
            for (var battleId = 17; battleId <= 21; battleId++) user.SaveDailyHiScore(battleId, 5000);
            user.SaveDailyHiScore(22, saturday);
        });
        _player.Boot(GameManager.GameStatus.DailyResult);
        ResultManager.Instance.CurrentBattleId = 16;
        ResultManager.Instance.CurrentDailyResult = new DailyResult { Gold = sunday };

        Assert.Equal(expected, Reported(_player.Do("frames 5")));
    }

    // Guards the shop achievements: 1, 10 and 22 bought avatars, or info cards, give theirs; opponents count for neither.
    [Theory]
    [InlineData(1, 0, "28")]
    [InlineData(9, 10, "25 26 28")]
    [InlineData(22, 21, "25 26 28 29 30")]
    public void EnteringTheShopReportsItsAchievements(int avatars, int infos, string expected)
    {
        Saved(user => user.UserShopHistoryList.AddRange(Enumerable.Range(101, avatars).Concat(Enumerable.Range(201, infos)).Concat(new[] { 313, 314, 315 }).Select(x => (long)x)));
        _player.ToSelect();

        Assert.Equal(expected, Reported(_player.Do("click BattleMode/Shop", "frames 62")));
    }
}
