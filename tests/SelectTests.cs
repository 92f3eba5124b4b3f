using System;
using System.IO;
using System.Linq;
using Example;
using MiviTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The select screen through the host: its pages, back button, daily page, and the page a result opens on.</summary>
public class SelectTests : IDisposable
{
    private static readonly string[] Pages = { "BattleMode", "KakoiSan", "Stage", "Daily" };
    private readonly Player _player = new Player();

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_player.DataPath, true);
    }

    // Writes save data through the game's own user before the boot.
    private void Save(Action<MiviTraUser> change)
    {
        Application.persistentDataPath = _player.DataPath;
        var user = new MiviTraUser();
        user.SetUp();
        change(user);
        user.Save();
    }

    private static void Unlock(MiviTraUser user, int battleId, params int[] stages) => user.UserMissionDataList.Add(
        new UserMissionModeData { BattleId = battleId, StageIds = stages.Select(x => new UserStageData { StageId = x }).ToList() });

    // Battle 1's mission history: (stage, serial, cleared) rows.
    private static void History(MiviTraUser user, params (int Stage, int Serial, bool IsClear)[] rows) => user.UserMissonHistoryList.AddRange(
        rows.Select(x => new UserMissonHistory { BattleId = 1, StageId = x.Stage, Serial = x.Serial, IsClear = x.IsClear }));

    // The one active page of the select screen.
    private static string Page() => Assert.Single(Pages, x => GameObject.Find("Select/" + x) != null);

    private static string[] Children(string path) => GameObject.Find(path).transform.Cast<Transform>().Select(x => x.name).ToArray();

    // From the first page: the opponent list, then the given opponent's stage list.
    private void ToStages(int battleId) =>
        _player.Do("click BattleMode/Mission", "frames 2", $"click KakoiSan/List/BattleButton{battleId:00}(Clone)", "frames 2");

    // Starts the stage at index and beats the opponent: hits on the normal blocks, and the enclosure returns the ball
    // whenever the blocks come back; once the ball is gone, the result follows.
    private void WinStage(int index)
    {
        _player.Do($"click Select/Stage/List/StageItem(Clone)[{index}]", "frames 60", "touch", "frames 120");
        for (var i = 0; i < 120 && Player.Status == GameManager.GameStatus.GameMission; i++)
        {
            var hit = _player.Do("hit Blocks/BlockNormal(Clone)", "frames 1");
            if (hit.Contains("passes through")) _player.Do("frames 40", "hit Walls2D/KakoBlock(Clone)", "frames 2");
            if (hit.Contains("No ball")) _player.Do("frames 60");
        }
    }

    // Taps through a result screen and its dialogs until the game leaves it.
    private void TapThrough(GameManager.GameStatus result)
    {
        Assert.Equal(result, Player.Status);
        for (var i = 0; i < 60 && Player.Status == result; i++) _player.Do("click Tap", "click OkOnlyPanel/OK", "click YesNoPanel/No", "frames 20");
    }

    // Guards the mission path: first page, opponents highest first with arrows, stages with missions and stars, round start.
    [Fact]
    public void MissionPathListsOpponentsThenStagesAndStartsTheChosenStage()
    {
        Save(user =>
        {
            user.AddNextStage(1, 1);
            user.AddNextStage(1, 2);
            Unlock(user, 2, 1, 2);
            Unlock(user, 3, 1);
            History(user, (1, 1, true), (1, 2, false), (1, 3, true), (2, 2, true));
        });
        _player.ToSelect();
        Assert.Equal("BattleMode", Page());

        _player.Do("click BattleMode/Mission", "frames 2");
        Assert.Equal("KakoiSan", Page());
        var battles = new[] { "BattleButton03(Clone)", "BattleButton02(Clone)", "BattleButton01(Clone)" };
        Assert.Equal(battles, Children("Select/KakoiSan/List"));
        Assert.Equal(new[] { "ArrowDown(Clone)", "ArrowDown(Clone) ArrowUP(Clone)", "ArrowUP(Clone)" },
            battles.Select(x => string.Join(" ", Children($"Select/KakoiSan/List/{x}/BattleFrame").Skip(1))));

        _player.Do("click KakoiSan/List/BattleButton01(Clone)", "frames 2");
        Assert.Equal("Stage", Page());
        // Each item's shown texts: stage, three missions, then the stars shown, by name.
        var items = GameObject.Find("Select/Stage/List").GetComponentsInChildren<StageItem>()
            .Select(item => string.Join(" ", item.GetComponentsInChildren<Text>().Select(x => x.text == "★" ? x.name : x.text)));
        Assert.Equal(new[]
        {
            "1 カコイさんを倒せ 5コンボ以上 60秒以内にクリア Star1 Star3",
            "2 カコイさんを倒せ 10コンボ以上 リングアウトせずにクリア Star2",
            "3 カコイさんを倒せ 10コンボ以上 60秒以内にクリア"
        }, items);

        // Another opponent's list replaces this one.
        _player.Do("click Back", "frames 2", "click KakoiSan/List/BattleButton02(Clone)", "frames 2");
        Assert.Equal(2, Children("Select/Stage/List").Length);
        _player.Do("click Select/Stage/List/StageItem(Clone)[1]", "frames 40");
        Assert.Equal(GameManager.GameStatus.GameMission, Player.Status);
        Assert.Equal((2, 2), (ResultManager.Instance.CurrentBattleId, ResultManager.Instance.CurrentStageId));
    }

    // Guards the back button: daily page to first page; stages, opponents, first page, then the title.
    [Fact]
    public void BackWalksBackPageByPageThenToTheTitle()
    {
        _player.ToSelect();
        _player.Do("click BattleMode/Daily", "frames 2", "click Back", "frames 2");
        Assert.Equal("BattleMode", Page());

        ToStages(1);
        _player.Do("click Back", "frames 2");
        Assert.Equal("KakoiSan", Page());
        _player.Do("click Back", "frames 2");
        Assert.Equal("BattleMode", Page());
        _player.Do("click Back", "frames 40");
        Assert.Equal(GameManager.GameStatus.Title, Player.Status);
    }

    // Guards the daily page: today's opponent by weekday, its own high score, and the start of the daily round.
    [Fact]
    public void DailyPageShowsTodaysOpponentAndHighScoreAndStartsTheRound()
    {
        var today = 16 + (int)DateTime.Now.DayOfWeek;
        var otherDay = today == 16 ? 17 : 16;
        Save(user => { user.SaveDailyHiScore(today, 42); user.SaveDailyHiScore(otherDay, 99); });
        _player.ToSelect();
        _player.Do("click BattleMode/Daily", "frames 2");

        Assert.Equal("Daily", Page());
        Assert.Equal(new[] { $"DailyButton{today}(Clone)" }, Children("Select/Daily/Kakoisan"));
        Assert.Equal("42", GameObject.Find("Select/Header/DailyHiScore").GetComponent<Text>().text);

        _player.Do("click Daily/Start", "frames 40");
        Assert.Equal(GameManager.GameStatus.GameDaily, Player.Status);
        Assert.Equal(today, ResultManager.Instance.CurrentBattleId);
    }

    // Guards the return from a mission result: the stage list centred on the stage played; back leads to the opponents.
    [Fact]
    public void MissionResultReturnsToTheStageListCentredOnTheStagePlayed()
    {
        Save(user => { user.AddNextStage(1, 1); user.AddNextStage(1, 2); });
        _player.ToSelect();
        ToStages(1);
        WinStage(1);
        TapThrough(GameManager.GameStatus.MissionResult);

        Assert.Equal("Stage", Page());
        Assert.Equal(0.5f, GameObject.Find("Select/Stage/List").GetComponent<ScrollRect>().horizontalNormalizedPosition);
        _player.Do("click Back", "frames 2");
        Assert.Equal("KakoiSan", Page());
    }

    // Guards the new-opponent result opening the opponent list, and only after a result: from the shop, the first page.
    [Fact]
    public void ResultWithANewOpponentOpensTheOpponentListOnlyOnce()
    {
        Save(user => { foreach (var stage in Enumerable.Range(1, 4)) user.AddNextStage(1, stage); });
        _player.ToSelect();
        ToStages(1);
        WinStage(4);
        TapThrough(GameManager.GameStatus.MissionResult);

        Assert.Equal("KakoiSan", Page());

        _player.Do("click Back", "frames 2", "click BattleMode/Shop", "frames 40", "click Shop/Back", "frames 40");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
        Assert.Equal("BattleMode", Page());
    }

    // Guards the return from a daily result (a round left to time out) to the daily page.
    [Fact]
    public void DailyResultReturnsToTheDailyPage()
    {
        _player.ToSelect();
        _player.Do("click BattleMode/Daily", "frames 2", "click Daily/Start", "frames 40", "touch", "frames 3900");
        TapThrough(GameManager.GameStatus.DailyResult);

        Assert.Equal("Daily", Page());
    }

    // Guards the first page's shop and achievements buttons.
    [Fact]
    public void FirstPageOpensTheShopAndTheAchievements()
    {
        _player.ToSelect();
        Assert.Contains("Achievements:", _player.Do("click BattleMode/Achievement"));

        _player.Do("click BattleMode/Shop", "frames 40");
        Assert.Equal(GameManager.GameStatus.Shop, Player.Status);
    }
}
