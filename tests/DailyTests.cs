using System;
using System.Linq;
using MiviTra;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The daily round and its result, played from the select screen's daily page through the host.
/// </summary>
public class DailyTests
{
    private readonly Player _player = new Player();

    private static string Text(string path) => GameObject.Find(path)?.GetComponent<Text>().text;

    private static int TodaysBattle => 16 + (int)DateTime.Now.DayOfWeek;

    private string ToDailyRound() =>
        _player.ToSelect() + _player.Do("click BattleMode/Daily", "frames 2", "click Daily/Start", "frames 40");

    // Job: starting uses one of the day's challenges and brings today's opponent; broken blocks are counted, and
    // each time every scoring block is broken a beat is counted, shown, and the blocks come back.
    [Fact]
    public void DailyRoundCountsBlocksAndBeats()
    {
        ToDailyRound();
        Assert.Equal(GameManager.GameStatus.GameDaily, Player.Status);
        Assert.Equal(1, Player.User.UserInformation.ChallengeTimes);
        Assert.NotNull(GameObject.Find($"KakoiMask/Kakoisan{TodaysBattle}(Clone)"));

        _player.Do("touch", "frames 100");
        for (var i = 0; i < 4; i++) _player.Do("hit Blocks/BlockNormal(Clone)", "frames 1");
        _player.Do("frames 1");
        Assert.Equal("1", Text("GekiPanel/GekiText"));
        Assert.Equal(2, GameObject.Find("DailyGame/Blocks").Children().Count(x => x.CompareTag("Block01")));

        _player.Do("frames 3700");
        var result = ResultManager.Instance.CurrentDailyResult;
        Assert.Equal(2, result.BlockNum);
        Assert.Equal(1, result.BeatNum);
        _player.Do("frames 60");
        Assert.Equal(GameManager.GameStatus.DailyResult, Player.Status);
    }

    // Job: the daily result counts up to its total (a tap skips), a new high score plays the new-record clip and is
    // saved, and Select then shows it on the daily page.
    [Fact]
    public void DailyResultSavesANewHighScoreShownOnSelect()
    {
        ToDailyRound();
        _player.Do("touch", "frames 100");
        for (var i = 0; i < 4; i++) _player.Do("hit Blocks/BlockNormal(Clone)", "frames 1");
        _player.Do("frames 3700", "frames 120");
        var gold = ResultManager.Instance.CurrentDailyResult.Gold;
        // 2 blocks x 15 x the 4-combo bonus 1.4, and one beat.
        Assert.Equal(42 + 300, gold);

        _player.Do("frames 60");
        Assert.True(GameObject.Find("NewRecord").GetComponent<Animator>().enabled);
        _player.Do("frames 100", "click DailyResult/Tap");
        Assert.Equal(gold.ToString(), Text("Window/FightMoney"));
        Assert.Equal("300", Text("Window/BeatRewards"));
        Assert.Equal(gold, Player.User.GetDailyHiScore(TodaysBattle));
        Assert.Contains(UnityEngine.WWW.EscapeURL($"1撃で{gold}両"), _player.Do("click DailyResult/Twitter"));

        _player.Do("click DailyResult/Select", "frames 3");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
        Assert.NotNull(GameObject.Find("Select/Daily"));
        Assert.Equal(gold.ToString(), Text("Header/DailyHiScore"));
    }

    // Job: the ad-bonus offer: watching adds the bonus to Ryo and shows it; declining adds nothing. The offer comes
    // on about half of the results, so the result screen is entered until it has come.
    [Fact]
    public void AdBonusIsAddedOnlyWhenTheAdIsWatched()
    {
        _player.Boot(GameManager.GameStatus.Debug);
        var accepted = false;
        var declined = false;
        for (var i = 0; i < 40 && !(accepted && declined); i++)
        {
            GameManager.Instance.ChangeTask(GameManager.GameStatus.Title);
            _player.Do("frames 2");
            ResultManager.Instance.CurrentBattleId = TodaysBattle;
            ResultManager.Instance.SetDailyResult(1, 0, 10, 0);
            GameManager.Instance.ChangeTask(GameManager.GameStatus.DailyResult);
            _player.Do("frames 2", "frames 300", "click DailyResult/Tap", "frames 1");
            var ryo = Player.User.UserInformation.Ryo;
            if (GameObject.Find("YesNoPanel/Yes") == null) continue;
            Assert.Contains("450両", Text("DialogPanel/BodyPanel/Message"));
            if (!accepted)
            {
                _player.Do("click YesNoPanel/Yes", "frames 2", "click OkOnlyPanel/OK", "frames 130");
                Assert.Equal(ryo + 450, Player.User.UserInformation.Ryo);
                Assert.Equal("450", Text("Window/ExtraRecord"));
                Assert.Equal((ryo + 450).ToString(), Text("Header/Amount"));
                accepted = true;
            }
            else
            {
                _player.Do("click YesNoPanel/No", "frames 70");
                Assert.Equal(ryo, Player.User.UserInformation.Ryo);
                declined = true;
            }
        }
        Assert.True(accepted && declined);
    }
}
