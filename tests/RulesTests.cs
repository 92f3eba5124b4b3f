/*
 * Each test gets a new instance, so the constructor runs before every test. It points the save
 * folder at one temp directory, makes sure the ResultManager and AchievementManager singletons
 * exist, and resets the shared user's save. Tests on results and Ryo then read that shared user
 * through ResultManager. Tests on unlocking and loading build their own MiviTraUser over this
 * instance's context with NewUser, which reads whatever sits in that folder. The expected numbers
 * come from the InlineData rows, so the rules are pinned by example rather than restated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiviTra;
using UnityEngine;
using Xunit;

/// <summary>
/// Mission, gold and save rules over the real masters, with a fresh save under a temp dir.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Static, so every test of the class shares one folder for the run. Tests stay apart only
    /// through the reset in the constructor.
    /// </summary>
    private static readonly string DataDir = Path.Combine(Path.GetTempPath(), "rules-tests-" + Guid.NewGuid().ToString("N"));
    private readonly MiviTraContext _context = new MiviTraContext();
    private readonly ResultManager _resultManager;

    public RulesTests()
    {
        // Set before any manager is created or the save is deleted, so the save files go under
        // DataDir. The file check in the round-trip test looks there.
        Application.persistentDataPath = DataDir;
        // Created only when no instance exists yet, so later tests reuse the one made first.
        if (ResultManager.Instance == null)
        {
            new GameObject("Boot").AddComponent<ResultManager>();
        }
        if (AchievementManager.Instance == null)
        {
            new GameObject("Achievement").AddComponent<AchievementManager>();
        }
        _resultManager = ResultManager.Instance;
        // Delete then SetUp gives the shared user a fresh save. Without it, Ryo or history from
        // one test would carry into the next; the gold test, for example, expects Ryo to equal
        // exactly the round's gold.
        _resultManager.MiviTraUser.Delete();
        _resultManager.MiviTraUser.SetUp();
    }

    /// <summary>
    /// A user separate from the shared one, set up from the save now in DataDir. The round-trip
    /// test relies on this to reload what an earlier user wrote.
    /// </summary>
    private MiviTraUser NewUser()
    {
        var user = new MiviTraUser(_context);
        user.SetUp();
        return user;
    }

    /// <summary>
    /// timeOverValue and comboOverValue are offsets from the mission's Value, passed as the fourth
    /// and fifth arguments. The rows pin each rule. A Time mission passes at Value but fails at
    /// Value+1. A Combo mission fails at Value-1 even on a clear, yet passes at Value without one.
    /// A RingOut mission needs both a clear and a ring-out. An IsClear mission needs only the
    /// clear.
    /// </summary>
    [Theory]
    [InlineData(MissionType.IsClear, true, 0, 0, false, true)]
    [InlineData(MissionType.IsClear, false, 0, 0, true, false)]
    [InlineData(MissionType.Combo, false, 0, 0, false, true)]
    [InlineData(MissionType.Combo, true, 0, -1, true, false)]
    [InlineData(MissionType.Time, true, 0, 0, false, true)]
    [InlineData(MissionType.Time, true, 1, 0, false, false)]
    [InlineData(MissionType.Time, false, -10, 0, false, false)]
    [InlineData(MissionType.RingOut, true, 0, 0, true, true)]
    [InlineData(MissionType.RingOut, true, 0, 0, false, false)]
    [InlineData(MissionType.RingOut, false, 0, 0, true, false)]
    public void EachMissionTypeIsJudgedOnTheRound(MissionType type, bool isClear, int timeOverValue, int comboOverValue,
        bool isRingOut, bool expected)
    {
        // Takes the first mission of that type in battle 1 and builds the round on its stage.
        var mission = _context.MissionMasterCacheRepository.FindByBattleId(1).First(x => x.Type == type);
        var round = new UserMission(1, mission.StageId, isClear, mission.Value + timeOverValue,
            mission.Value + comboOverValue, isRingOut);

        var results = MissionManager.Evaluate(round);

        // Evaluate returns all three serials of the stage, but only the chosen mission's result is
        // checked.
        Assert.Equal(new[] {1, 2, 3}, results.Select(x => x.Serial));
        Assert.Equal(expected, results.Single(x => x.Serial == mission.Serial).IsClear);
    }

    /// <summary>
    /// The rows fit a bonus of 1.0 at combos 0 and 1, plus 0.25 for each combo after the first,
    /// capped at 3.25. For example, combo 3 gives 1.5, and combos 10 and 25 both give 3.25.
    /// </summary>
    [Theory]
    [InlineData(0, 1.0)]
    [InlineData(1, 1.0)]
    [InlineData(3, 1.5)]
    [InlineData(10, 3.25)]
    [InlineData(25, 3.25)]
    public void DamageBonusGrowsWithTheComboUpToItsMax(int combo, double expected)
    {
        // The double from InlineData is cast to decimal so it compares as decimal with the
        // returned value.
        Assert.Equal((decimal)expected, MiviTraUtil.DamegeBonus(combo));
    }

    [Theory]
    [InlineData(50, 200, 5, 450)]
    [InlineData(0, 100, 20, 200)]
    [InlineData(100, 110, 0, 220)]
    [InlineData(40, 110, 5, 231)]
    public void MissionGoldIsLifeTimesComboAndTimeBonusAndIsAddedToRyo(int timeLeft, int lifeMax, int maxCombo, int gold)
    {
        // The constant 90 and the two true flags stay fixed across rows; only time left, life and
        // combo vary.
        _resultManager.SetMissionResult(1, 1, true, timeLeft, 90, lifeMax, maxCombo, true);

        var result = _resultManager.CurrentMissionModeResult;
        Assert.Equal(gold, result.Gold);
        Assert.Equal(new[] {1, 1, timeLeft, maxCombo, lifeMax},
            new[] {result.BattleId, result.StageId, result.TimeLeft, result.MaxCombo, result.KakoiSanLife});
        Assert.Equal(3, result.Mission.Count);
        // Ryo equals gold only because the constructor's reset started this user at zero.
        Assert.Equal(gold, _resultManager.MiviTraUser.UserInformation.Ryo);
    }

    [Theory]
    [InlineData(2, 1, 10, 5, 525)]
    [InlineData(0, 0, 7, 20, 210)]
    [InlineData(0, 3, 10, 0, -750)]
    [InlineData(1, 5, 0, 0, -1200)]
    public void DailyGoldCountsBlocksWithComboBonusBeatsAndRingOuts(int beatNum, int kakoOutNum, int blockNum,
        int maxCombo, int gold)
    {
        // Seeds 1000 Ryo so the negative rows have a balance to take from. The row with 5
        // ring-outs gives -1200, and 1000 - 1200 clamps to 0, hence the Math.Max.
        _resultManager.MiviTraUser.CalculationRyo(1000);

        _resultManager.SetDailyResult(beatNum, kakoOutNum, blockNum, maxCombo);

        Assert.Equal(gold, _resultManager.CurrentDailyResult.Gold);
        Assert.Equal(Math.Max(0, 1000 + gold), _resultManager.MiviTraUser.UserInformation.Ryo);
    }

    /// <summary>
    /// Going from 10 by -30 ends at 0, not -20. Going from 99999990 by 50 ends at 99999999.
    /// </summary>
    [Fact]
    public void RyoClampsAtZeroAndAtItsMaximum()
    {
        var user = _resultManager.MiviTraUser;
        user.CalculationRyo(10);
        user.CalculationRyo(-30);
        Assert.Equal(0, user.UserInformation.Ryo);

        user.CalculationRyo(99999990);
        user.CalculationRyo(50);
        Assert.Equal(99999999, user.UserInformation.Ryo);
    }

    [Fact]
    public void MissionViewModelsAreNewOnlyWhenClearedNowAndNotBefore()
    {
        // Written straight to the shared user's history, which the GetViewModels(1, 1) asserts
        // rely on.
        _resultManager.MiviTraUser.UserMissonHistoryList.AddRange(new[]
        {
            new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 1, IsClear = true},
            new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 2, IsClear = false},
            new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 3, IsClear = false}
        });
        var result = new MissionModeResult
        {
            BattleId = 1,
            StageId = 1,
            Mission = new List<UserMissonHistory>
            {
                new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 1, IsClear = true},
                new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 2, IsClear = true},
                new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 3, IsClear = false}
            }
        };

        var saved = MissionManager.GetViewModels(1, 1);
        var afterRound = MissionManager.GetViewModels(result);

        Assert.Equal(new[] {true, false, false}, saved.OrderBy(x => x.Serial).Select(x => x.IsClear));
        Assert.All(saved, x => Assert.False(x.IsNew));
        Assert.Equal(new[] {true, true, false}, afterRound.OrderBy(x => x.Serial).Select(x => x.IsClear));
        // IsNew holds only for serial 2, which the round clears and the history does not. Serial 1
        // was already cleared, and serial 3 is not cleared at all.
        Assert.Equal(new[] {false, true, false}, afterRound.OrderBy(x => x.Serial).Select(x => x.IsNew));
        Assert.All(afterRound, x => Assert.Equal(MissionViewModel.MissionType.Missoin, x.Type));
    }

    /// <summary>
    /// A fresh user clears battle 1 stage by stage. Each stage before the last opens the next one,
    /// and the last opens battle 2 with only its stage 1. With five stages, that is four NewStage
    /// results followed by one NewBattle.
    /// </summary>
    [Fact]
    public void ClearingStagesUnlocksTheNextStageThenTheNextStageClearBattle()
    {
        var user = NewUser();
        var lastStage = _context.StageMasterCacheRepository.FindByBattleId(1).Max(x => x.StageId);

        for (var stageId = 1; stageId < lastStage; stageId++)
        {
            var next = user.AddNextStage(1, stageId);
            Assert.Equal(MiviTraUser.NextStageStatus.NewStage, next.Status);
            Assert.Equal(new[] {1, stageId + 1}, new[] {next.BattleId, next.StageId});
        }
        var newBattle = user.AddNextStage(1, lastStage);

        Assert.Equal(MiviTraUser.NextStageStatus.NewBattle, newBattle.Status);
        Assert.Equal(2, newBattle.BattleId);
        Assert.Equal(new[] {1, 2}, user.BattleIdList());
        Assert.Equal(new[] {1}, user.StageIdList(2));
    }

    [Fact]
    public void NoBattleIsUnlockedWhileAStageClearBattleHasAnUnclearedStage()
    {
        var user = NewUser();
        // Replaces the whole list: battles 1 and 2, every stage cleared except battle 1's stage 3.
        user.UserMissionDataList = new[] {1, 2}.Select(battleId => new UserMissionModeData
        {
            BattleId = battleId,
            StageIds = _context.StageMasterCacheRepository.FindByBattleId(battleId)
                .Select(x => new UserStageData {StageId = x.StageId, IsClear = !(battleId == 1 && x.StageId == 3)})
                .ToList()
        }).ToList();
        var lastOfBattle2 = _context.StageMasterCacheRepository.FindByBattleId(2).Max(x => x.StageId);

        // Clearing battle 2's last stage opens nothing while battle 1 still has stage 3 uncleared.
        // Clearing that stage afterwards opens battle 3.
        Assert.Equal(MiviTraUser.NextStageStatus.None, user.AddNextStage(2, lastOfBattle2).Status);

        var next = user.AddNextStage(1, 3);
        Assert.Equal(MiviTraUser.NextStageStatus.NewBattle, next.Status);
        Assert.Equal(3, next.BattleId);
    }

    [Fact]
    public void BuyingTheSameItemTwiceSpendsOnce()
    {
        var user = _resultManager.MiviTraUser;
        user.CalculationRyo(10000);
        var avatar = _context.ShopItemMasterCacheRepository.FindByType(ShopItemType.Avatar).First();
        var stage = _context.ShopItemMasterCacheRepository.FindByType(ShopItemType.KakoiSanStage).First();

        // Each item is bought twice. Ryo must drop by each price once, and the history must hold
        // each id once in buy order.
        user.BuyShopItem(avatar.Type, avatar.Id, avatar.BattleId, avatar.Ryo);
        user.BuyShopItem(avatar.Type, avatar.Id, avatar.BattleId, avatar.Ryo);
        user.BuyShopItem(stage.Type, stage.Id, stage.BattleId, stage.Ryo);
        user.BuyShopItem(stage.Type, stage.Id, stage.BattleId, stage.Ryo);

        Assert.Equal(10000 - avatar.Ryo - stage.Ryo, user.UserInformation.Ryo);
        Assert.Equal(new long[] {avatar.Id, stage.Id}, user.UserShopHistoryList);
        // Buying a KakoiSanStage item also opens that item's battle.
        Assert.Contains(stage.BattleId, user.BattleIdList());
    }

    [Fact]
    public void DailyModeOpensFromTheFourthClearOfBattle1()
    {
        var user = NewUser();
        for (var stageId = 1; stageId <= 3; stageId++)
        {
            user.AddNextStage(1, stageId);
        }
        // Checked twice to show that asking does not itself open the daily mode.
        Assert.False(user.IsOpenDaily());
        Assert.False(user.IsOpenDaily());

        user.AddNextStage(1, 4);

        Assert.True(user.IsOpenDaily());
        // A new user reading the save also sees it open, so the change reaches the saved files and
        // not only this object.
        Assert.True(NewUser().IsOpenDaily());
    }

    [Fact]
    public void SaveDataRoundTripsThroughFilesThatAreNotPlainText()
    {
        var user = NewUser();
        user.CalculationRyo(1234);
        user.AddNextStage(1, 1);
        user.UserMissonHistoryList.Add(new UserMissonHistory {BattleId = 1, StageId = 1, Serial = 2, IsClear = true});
        user.SaveDailyHiScore(16, 5000);
        // Expected after reload: 1234 Ryo from a fresh zero, stages 1 and 2 (clearing 1 opens 2),
        // the one history entry and the score for battle 16.
        user.Save();

        var loaded = NewUser();

        Assert.Equal(1234, loaded.UserInformation.Ryo);
        Assert.Equal(new[] {1, 2}, loaded.StageIdList(1));
        Assert.Equal(2, loaded.UserMissonHistoryList.Single().Serial);
        Assert.Equal(5000, loaded.GetDailyHiScore(16));
        var files = Directory.GetFiles(DataDir, "*", SearchOption.AllDirectories);
        Assert.NotEmpty(files);
        // No file may contain "{", so the save is never written as plain JSON text.
        Assert.All(files, file => Assert.DoesNotContain("{", File.ReadAllText(file)));
    }

    [Fact]
    public void MastersHoldEveryBattleStageAndShopItemTheGameNames()
    {
        var repository = _context.KakoiSanMasterCacheRepository;
        // Ids 1 to 22 must each map to the same battle id, and the Week type must cover battles 16
        // to 22 in order.
        Assert.Equal(Enumerable.Range(1, 22), Enumerable.Range(1, 22).Select(x => repository.FindById(x).BattleId));
        Assert.Equal(Enumerable.Range(16, 7), repository.FindByType(KakoiSanType.Week).Select(x => x.BattleId));
        Assert.True(_context.StageMasterCacheRepository.FindByBattleId(1).Count >= 5);
        var shop = _context.ShopItemMasterCacheRepository;
        foreach (var kakoiSan in Enumerable.Range(1, 22).Select(repository.FindById))
        {
            var stages = _context.StageMasterCacheRepository.FindByBattleId(kakoiSan.BattleId);
            Assert.NotEmpty(stages);
            foreach (var stage in stages)
            {
                var missions = _context.MissionMasterCacheRepository.FindById(stage.BattleId, stage.StageId);
                Assert.Equal(new[] {1, 2, 3}, missions.Select(x => x.Serial));
                Assert.NotNull(_context.BallMasterCacheRepository.FindById(stage.BattleId, stage.StageId));
                var blocks = _context.BlockMasterCacheRepository.FindByBattleIdAndStageId(stage.BattleId, stage.StageId);
                Assert.True(blocks.Count(x => x.Type == BlockType.Normal) >= 2);
                // A combo chain ends on the enclosure and the blocks come back only after it: it holds their Life at most.
                Assert.All(missions.Where(x => x.Type == MissionType.Combo), x => Assert.InRange(x.Value, 1, blocks.Sum(b => b.Life)));
                Assert.NotEmpty(_context.KakoMasterCacheRepository.FindByBattleIdAndStageId(stage.BattleId, stage.StageId));
            }
            // The last stage of each battle carries an IsClear mission.
            Assert.Contains(_context.MissionMasterCacheRepository.FindById(kakoiSan.BattleId, stages.Max(x => x.StageId)),
                x => x.Type == MissionType.IsClear);
            Assert.Contains(shop.FindByType(ShopItemType.Avatar), x => x.BattleId == kakoiSan.BattleId && x.ImageName == kakoiSan.AvatarName);
            // The shop's dialogs put the item's name before "の情報は" and "と勝負するには": it is the opponent's.
            Assert.Contains(shop.FindByType(ShopItemType.KakoiSanInfomation), x => x.BattleId == kakoiSan.BattleId && x.Name == kakoiSan.Name);
            // A KakoiSanStage item with the opponent's name exists exactly when the opponent is of
            // the Buy type, and never otherwise.
            Assert.Equal(kakoiSan.Type == KakoiSanType.Buy,
                shop.FindByType(ShopItemType.KakoiSanStage).Any(x => x.BattleId == kakoiSan.BattleId && x.Name == kakoiSan.Name));
        }
    }
}
