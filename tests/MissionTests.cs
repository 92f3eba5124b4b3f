using System.Linq;
using Example;
using MiviTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The mission round of battle 1 stage 1 on a new save, played from the start through the host.
/// </summary>
public class MissionTests
{
    private readonly Player _player = new Player();

    private string ToRound(int stage = 1)
    {
        return _player.ToSelect() + _player.Do("click BattleMode/Mission", "frames 2", "click KakoiSan/List/BattleButton01(Clone)",
            "frames 2", $"click Stage/List/StageItem(Clone)[{stage - 1}]", "frames 40");
    }

    private static string Text(string path) => GameObject.Find(path)?.GetComponent<Text>().text;

    private static bool Active(string path) => GameObject.Find(path) != null;

    /// <summary>Breaks blocks until the opponent falls, bringing the ball back whenever the blocks recover.</summary>
    private string BeatOpponent()
    {
        var output = "";
        for (var i = 0; i < 60 && GameObject.FindWithTag("Player") != null; i++)
        {
            var hit = _player.Do("hit Blocks/BlockNormal(Clone)", "frames 1");
            output += hit;
            if (hit.Contains("passes through")) output += _player.Do("frames 40", "hit Walls2D/KakoBlock(Clone)", "frames 1");
        }
        return output;
    }

    // Job: the ready panel with its tips, a touch, GO, the timer running down and the HP bar filling.
    [Fact]
    public void RoundStartsOnTouchWithTimerAndOpponentLife()
    {
        ToRound();
        Assert.Equal(GameManager.GameStatus.GameMission, Player.Status);
        Assert.True(Active("Game/UI/ReadyPanel/Tips01(Clone)"));
        Assert.Equal("90", Text("BattleHeader/BGImage/TimeBG/Time"));

        _player.Do("frames 60");
        Assert.Equal("90", Text("BattleHeader/BGImage/TimeBG/Time"));
        _player.Do("touch", "frames 90");
        Assert.False(Active("Game/UI/ReadyPanel"));
        Assert.Equal("110", Text("KakoisanInfo/BGImage/HP/Num"));

        _player.Do("frames 130");
        Assert.Equal("88", Text("BattleHeader/BGImage/TimeBG/Time"));
    }

    // Job: beating the opponent leads to the result: gold counted up to Ryo, missions stamped and saved, the
    // next stage unlocked with its dialog, achievements checked; a tap leaves for the stage list.
    [Fact]
    public void BeatingTheOpponentPaysAndUnlocksTheNextStage()
    {
        ToRound();
        _player.Do("touch", "frames 100");
        BeatOpponent();
        var result = _player.Do("frames 300");
        Assert.Contains("Scene loaded: Result", result);
        Assert.Equal(GameManager.GameStatus.MissionResult, Player.Status);
        var gained = ResultManager.Instance.CurrentMissionModeResult.Gold;
        Assert.True(gained >= 110);
        Assert.Equal(gained, Player.User.UserInformation.Ryo);

        // The steps play, the new missions are stamped, the count-up runs and the new stage is announced.
        _player.Do("frames 400", "click Tap", "frames 300");
        Assert.Equal(gained.ToString(), Text("Result/Window/FightMoney"));
        Assert.True(GameObject.Find("Missions/Mission1/Stamp").GetComponent<Image>().enabled);
        Assert.Contains("新しいステージが", Text("DialogPanel/BodyPanel/Message"));
        Assert.Contains(Player.User.UserMissonHistoryList, h => h.BattleId == 1 && h.StageId == 1 && h.Serial == 1 && h.IsClear);
        Assert.Equal(new[] { 1, 2 }, Player.User.StageIdList(1));

        var share = _player.Do("click Result/Line");
        Assert.Contains("OpenURL: http://line.naver.jp/R/msg/text/?", share);
        Assert.Contains(WWW.EscapeURL(gained + "両"), share);

        _player.Do("click OkOnlyPanel/OK", "frames 70", "click Result/Tap", "frames 40");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
        Assert.True(Active("Select/Stage"));
        Assert.Equal(2, Object.FindObjectsOfType<StageItem>().Length);
    }

    // Job: time-out ends in the game-over panel; retry restarts the round and select goes back to Select.
    [Fact]
    public void TimeOutOffersRetryAndSelect()
    {
        ToRound();
        _player.Do("touch", "frames 100", "frames 5500", "frames 120");
        Assert.True(Active("Game/UI/GameOverPanel"));

        _player.Do("click UI/GameOverPanel/Retry", "frames 2");
        Assert.False(Active("Game/UI/GameOverPanel"));
        Assert.True(Active("Game/UI/ReadyPanel"));
        Assert.Equal("90", Text("BattleHeader/BGImage/TimeBG/Time"));

        _player.Do("touch", "frames 100", "frames 5500", "frames 120", "click UI/GameOverPanel/Select", "frames 40");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
    }

    // Job: the pause stops time; its select asks first (No keeps the pause, Yes goes to Select); retry restarts;
    // its sound buttons switch the sound.
    [Fact]
    public void PauseStopsTimeAndAsksBeforeLeaving()
    {
        ToRound();
        _player.Do("touch", "frames 100", "click UI/PoseButton", "frames 60");
        Assert.Equal("90", Text("BattleHeader/BGImage/TimeBG/Time"));

        _player.Do("click PoseWindow/BgmOff");
        Assert.False(SoundManager.Instance.IsPlayBGM());
        // Off frees its On, which can be pressed after the window is closed and reopened.
        Assert.DoesNotContain("not interactable", _player.Do("click PoseWindow/Close", "click UI/PoseButton", "click PoseWindow/BgmOn"));
        Assert.True(SoundManager.Instance.IsPlayBGM());

        _player.Do("click PoseWindow/Select", "frames 2", "click YesNoPanel/No", "frames 2");
        Assert.True(Active("Game/UI/PoseWindow"));
        Assert.Equal(0, Time.timeScale);

        _player.Do("click PoseWindow/Retry", "frames 2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("Game/UI/ReadyPanel"));

        _player.Do("touch", "frames 100", "click UI/PoseButton", "click PoseWindow/Select", "frames 2", "click YesNoPanel/Yes", "frames 40");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
        Assert.Equal(1, Time.timeScale);
    }

    // Job: at the guide time the siren shows the guide and the count-down, and a swipe turns the enclosure.
    [Fact]
    public void GuideTimeSoundsTheSirenAndSwipesTurnTheEnclosure()
    {
        ToRound();
        _player.Do("touch", "frames 100", "swipe 200 0");
        var walls = GameObject.Find("Walls2D").GetComponent<Rigidbody2D>();
        Assert.NotEqual(0f, walls.rotation);
        // A drag to the right along the top of the enclosure and one down its right side both turn it clockwise.
        foreach (var (from, to) in new[] { (new Vector2(540, 1400), new Vector2(640, 1400)), (new Vector2(940, 1010), new Vector2(940, 910)) })
        {
            var rotation = walls.rotation;
            foreach (var (phase, position) in new[] { (TouchPhase.Began, from), (TouchPhase.Moved, to), (TouchPhase.Ended, to) })
            {
                Input.touches = new[] { new Touch { phase = phase, position = position } };
                Host.Frames(1);
            }
            Input.touches = new Touch[0];
            Assert.True(walls.rotation < rotation);
        }

        // 90 s with the guide at 20 s left.
        _player.Do("frames 4200");
        Assert.True(Active("Game/UI/AoriPanel"));
        Assert.Equal("20", Text("BattleHeader/CountDown/Text"));
        Assert.True(GameObject.FindWithTag("Player").GetComponent<Ball2D>().IsViewGuide);
    }
}
