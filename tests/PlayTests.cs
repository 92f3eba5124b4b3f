using System;
using System.IO;
using System.Linq;
using Example;
using MiviTra;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A round of play: blocks, combos and damage, recovery, ring-outs, kako blocks and the pause window.
/// The rounds run in the host's Game and DailyGame scenes; the single blocks stand on plain objects.
/// </summary>
[Collection("Engine")]
public class PlayTests : IDisposable
{
    private readonly string _dataPath;

    public PlayTests()
    {
        _dataPath = Path.Combine(Path.GetTempPath(), "PlayTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_dataPath);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_dataPath, true);
    }

    /// <summary>Boots straight into a mode at the given battle and stage and plays until the ball is launched.</summary>
    private void StartRound(GameManager.GameStatus mode, int battleId, int stageId)
    {
        Host.Boot(_dataPath, mode);
        ResultManager.Instance.CurrentBattleId = battleId;
        ResultManager.Instance.CurrentStageId = stageId;
        Host.Frames(5);
        Host.Touch();
        // UI_Anim_Ready lasts 1.5 s before play starts.
        Host.Frames(100);
    }

    private static GameObject[] Blocks(string root, string tag) =>
        GameObject.Find(root + "/Blocks").Children().Where(x => x.CompareTag(tag)).ToArray();

    private static int TimeLeft(string path) => int.Parse(GameObject.Find(path).GetComponent<Text>().text);

    private static void HitTwice(GameObject obj)
    {
        foreach (var _ in Enumerable.Range(0, 2))
        {
            obj.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.FindWithTag("Player")));
        }
    }

    [Fact]
    public void BlockCountsEachHitAndAttacksWithTheComboWhenItBreaks()
    {
        Host.Boot(_dataPath);
        var ball = new GameObject("Ball") { tag = "Player" };
        var block = new GameObject("Block").AddComponent<Block>();
        var attacks = 0;
        var attackCombo = 0;
        block.Setup(BlockType.Normal, 2, (combo, position) =>
        {
            attacks++;
            attackCombo = combo;
        }, () => ResultManager.Instance.CurrentCombo++);

        block.SendMessage("OnCollisionEnter2D", new Collision2D(ball));
        Assert.Equal(1, ResultManager.Instance.CurrentCombo);
        Assert.Equal(0, attacks);

        block.SendMessage("OnCollisionEnter2D", new Collision2D(ball));
        Engine.RunFrame();
        Assert.Equal(2, ResultManager.Instance.CurrentCombo);
        Assert.Equal(1, attacks);
        Assert.Equal(2, attackCombo);
        Assert.True(block == null);
    }

    [Fact]
    public void BlockIgnoresWhatIsNotABall()
    {
        Host.Boot(_dataPath);
        var wall = new GameObject("Wall") { tag = "Kako" };
        var block = new GameObject("Block").AddComponent<Block>();
        var hits = 0;
        block.Setup(BlockType.Normal, 1, (combo, position) => { }, () => hits++);

        block.SendMessage("OnCollisionEnter2D", new Collision2D(wall));

        Assert.Equal(0, hits);
        Assert.Equal(1, block.Life);
    }

    [Fact]
    public void BrokenBlockDamagesTheOpponentByTenTimesTheComboBonus()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 1);
        var mission = (MissionModeManager)GameManager.Instance.CrrentStateManager;
        ResultManager.Instance.CurrentCombo = 1;

        // Two hits on a two-life block: the combo reaches 3, a bonus of 1.5.
        HitTwice(Blocks("Game", "Block01")[0]);

        Assert.Equal(3, ResultManager.Instance.CurrentCombo);
        Assert.Equal((110 - 15) / 110f, mission.GetKakoisanLife(), 4);
        // The HP bar follows when the homing effect lands.
        Host.Frames(60);
        Assert.Equal("95", GameObject.Find("Game/KakoisanBase/KakoisanInfo/BGImage/HP/Num").GetComponent<Text>().text);
    }

    [Fact]
    public void BreakingEveryBlock01BringsTheBlocksBackWhileTheOpponentLives()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 1);

        foreach (var block in Blocks("Game", "Block01")) HitTwice(block);
        Host.Frames(2);

        Assert.Equal(2, Blocks("Game", "Block01").Length);
        Assert.Equal(3, Blocks("Game", "Block02").Length);
        // The ball waits in the pool until the new blocks are born, then comes back on touching the enclosure.
        var ball = GameObject.FindWithTag("Player");
        Assert.Equal(MiviTraConst.Layers.BallPool, ball.layer);
        Host.Frames(60);
        Host.Hit("Game/Walls2D");
        Assert.NotEqual(MiviTraConst.Layers.BallPool, ball.layer);
    }

    [Fact]
    public void BallSetUpAfterARingOutEndsTheWaitForTheBlocks()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 1);
        foreach (var block in Blocks("Game", "Block01")) HitTwice(block);
        Host.Frames(2);

        // The set-aside ball rings out; the new ball touches the enclosure once the blocks are born. A BlockManager
        // still waiting would look for the ball every frame and throw once the opponent is beaten.
        Host.Move("Ball(Clone)", 50, 0);
        Host.Frames(70);
        Host.Hit("Game/Walls2D");
        ((MissionModeManager)GameManager.Instance.CrrentStateManager).DebugKakoiSan();
        HitTwice(Blocks("Game", "Block01")[0]);
        Host.Frames(300);

        Assert.Equal(GameManager.GameStatus.MissionResult, GameManager.Instance.CurrentStatus);
    }

    [Fact]
    public void BlocksStayAwayOnceTheOpponentIsBeaten()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 1);
        var mission = (MissionModeManager)GameManager.Instance.CrrentStateManager;
        var normals = Blocks("Game", "Block01");
        HitTwice(normals[0]);
        mission.DebugKakoiSan();

        // The last Block01 beats the opponent: the ball goes and the blocks do not come back.
        HitTwice(normals[1]);
        Host.Frames(2);

        Assert.Empty(Blocks("Game", "Block01"));
        Assert.Null(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void BigBlockThatBeatsTheOpponentInTheLastSecondLeadsToTheResult()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 1);
        ((MissionModeManager)GameManager.Instance.CrrentStateManager).DebugKakoiSan();
        while (TimeLeft("Game/BattleHeader/BGImage/TimeBG/Time") > 1) Host.Frames(1);
        Host.Frames(35);

        // The Big block plays its kind on the ball before its attack ends the round. The clock stops
        // while the final effect, 0.5 s, flies, though less time is left.
        Host.Hit("Game/Blocks/BlockBig(Clone)");
        Host.Frames(300);

        Assert.Equal(GameManager.GameStatus.MissionResult, GameManager.Instance.CurrentStatus);
        Assert.Equal(1, ResultManager.Instance.CurrentMissionModeResult.TimeLeft);
    }

    [Fact]
    public void MissionRingOutCostsFiveSecondsAndCountsInAgain()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 1);
        const string time = "Game/BattleHeader/BGImage/TimeBG/Time";
        var before = TimeLeft(time);

        Host.Move("Ball(Clone)", 50, 0);
        // UIRingOut lasts 1 s, during which the clock is stopped; then the penalty and the count-in.
        Host.Frames(70);
        var ball = GameObject.FindWithTag("Player");
        Assert.Equal(new Vector3(0, -1.5f, 0), ball.transform.position);
        Assert.Equal(BallBase.BallStatus.WaitForStart, ball.GetComponent<Ball2D>().ballStatus);

        // UI_Anim_Ready lasts 1.5 s again, then the ball is launched and the clock shows the penalty.
        Host.Frames(90);
        Assert.Equal(BallBase.BallStatus.Do, ball.GetComponent<Ball2D>().ballStatus);
        Assert.InRange(before - TimeLeft(time), 5, 6);
    }

    [Fact]
    public void DailyRingOutIsCountedAndRebuildsTheKakoBlocks()
    {
        StartRound(GameManager.GameStatus.GameDaily, 16, 1);
        Host.Move("Ball(Clone)", 0, -50);
        // Rest lasts as long as UIRingOut, 1 s, then the count-in, 1.5 s, with the clock stopped.
        Host.Frames(70);
        Assert.Equal(4, KakoCount());
        Assert.Equal(BallBase.BallStatus.WaitForStart, GameObject.FindWithTag("Player").GetComponent<Ball2D>().ballStatus);
        Host.Frames(90);
        Assert.Equal(BallBase.BallStatus.Do, GameObject.FindWithTag("Player").GetComponent<Ball2D>().ballStatus);

        var kako = GameObject.Find("DailyGame/Walls2D").Children().First(x => x.CompareTag("Kako"));
        kako.SendMessage("OnCollisionExit2D", new Collision2D(GameObject.FindWithTag("Player")));
        // A hit kako block ignores hits for a second.
        Host.Frames(61);
        kako.SendMessage("OnCollisionExit2D", new Collision2D(GameObject.FindWithTag("Player")));
        Host.Frames(1);
        Assert.Equal(3, KakoCount());

        Host.Move("Ball(Clone)", 50, 0);
        Host.Frames(2);
        Assert.Equal(4, KakoCount());

        // The count shows in the result once the minute is up.
        Host.Frames(60 * 62);
        Assert.Equal(2, ResultManager.Instance.CurrentDailyResult.KakoOutNum);
    }

    private static int KakoCount() =>
        GameObject.Find("DailyGame/Walls2D").Children().Count(x => x.CompareTag("Kako"));

    [Fact]
    public void UnbreakableKakoBlockKeepsItsLife()
    {
        Host.Boot(_dataPath);
        var ball = new GameObject("Ball") { tag = "Player" };
        var unbreakable = NewKakoBlock(true);
        var breakable = NewKakoBlock(false);
        Engine.RunFrame();

        unbreakable.OnCollisionExit2D(new Collision2D(ball));
        breakable.OnCollisionExit2D(new Collision2D(ball));

        Assert.Equal(2, unbreakable.Life);
        Assert.Equal(1, breakable.Life);
    }

    private static KakoBlock NewKakoBlock(bool unbreakable)
    {
        var obj = new GameObject("Kako") { tag = "Kako" };
        obj.AddComponent<SpriteRenderer>();
        var kako = obj.AddComponent<KakoBlock>();
        kako.Life = 2;
        kako.UnBrakeble = unbreakable;
        return kako;
    }

    [Fact]
    public void StageKakoBlocksFollowTheMaster()
    {
        StartRound(GameManager.GameStatus.GameMission, 1, 2);
        var kakos = GameObject.Find("Game/Walls2D").Children().Select(x => x.GetComponent<KakoBlock>()).Where(x => x != null).ToArray();

        Assert.Equal(4, kakos.Length);
        Assert.Single(kakos, x => x.UnBrakeble);
    }

    [Fact]
    public void PauseWindowOpensOnlyWhenTheModeAllowsIt()
    {
        Host.Boot(_dataPath, GameManager.GameStatus.GameMission);
        Host.Frames(5);
        var stage = GameObject.Find("StageManager").GetComponent<StageManager>();

        // Waiting for the first touch: no pause.
        stage.OnPoseButton();
        Assert.False(stage.StagePoseWindow.activeSelf);

        Host.Touch();
        Host.Frames(100);
        Host.Click("Game/UI/PoseButton");
        Assert.True(stage.StagePoseWindow.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Host.Click("Game/UI/PoseWindow/Close");
        Assert.Equal(1, Time.timeScale);
    }
}
