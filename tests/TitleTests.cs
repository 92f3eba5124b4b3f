using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Example;
using MiviTra;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title screen as a new player meets it through the host: boot, links, options and the demo replay.
/// </summary>
public class TitleTests : IDisposable
{
    private const string Window = "Title/OptionWindow(Clone)/";
    private readonly Player _player = new Player();

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(_player.DataPath, true);
    }

    private static bool Pressable(string path) => Host.Find(path).GetComponent<Button>().interactable;

    /// <summary>Opens the title's option window and lets it Start.</summary>
    private void OpenOptions() => _player.Do("click Title/Option", "frames 2");

    // Guards the boot: signature, title with BGM001, first start through the demo, a later run straight to Select.
    [Fact]
    public void BootShowsTheDemoOnceThenTheTitleGoesStraightToSelect()
    {
        // The host has no sound files; a clip makes the title's music visible.
        Resources.Register("Sounds/BGM/BGM001", new AudioClip { name = "BGM001", length = 60 });
        _player.Boot();
        _player.Do("frames 60");
        Assert.Equal(GameManager.GameStatus.Signature, Player.Status);
        _player.Do("frames 140");
        Assert.Equal(GameManager.GameStatus.Title, Player.Status);
        var bgm = SoundManager.Instance.AttachBGMSource;
        Assert.True(bgm.isPlaying);
        Assert.Equal("BGM001", bgm.clip.name);

        _player.Do("click Title/Start", "frames 60");
        Assert.Equal(GameManager.GameStatus.OpeningDemo, Player.Status);
        _player.Do("click OpeningDemo/Skip", "frames 60");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);

        _player.Boot();
        var second = _player.Do("frames 200", "click Title/Start", "frames 60");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
        Assert.DoesNotContain("OpeningDemo", second);
    }

    // Guards the title links: LINE and Twitter share the escaped message, terms page, achievements UI.
    [Fact]
    public void TitleLinksOpenTheSharePagesTermsAndAchievements()
    {
        _player.Boot();
        _player.Do("frames 200");
        var opened = _player.Do("click Title/Sns/Line", "click Title/Sns/Twitter", "click Title/Sns/Terms", "click Title/Sns/Achievement")
            .Split('\n');

        var line = Query(opened, "OpenURL: http://line.naver.jp/R/msg/text/?");
        var tweet = Query(opened, "OpenURL: http://twitter.com/intent/tweet?text=");
        Assert.Contains("\n[Android]https://store.example/android\n[iOS]https://store.example/ios\n", line);
        // The tweet is the same message followed by its hashtags.
        Assert.StartsWith(line, tweet);
        Assert.StartsWith("#", tweet.Substring(line.Length));
        Assert.Contains("OpenURL: http://terms.example/terms_mobile/", opened);
        Assert.Contains(opened, x => x.StartsWith("Achievements:"));
    }

    /// <summary>The text after prefix in the one opened URL that has it; it must be escaped (plain URL characters only).</summary>
    private static string Query(string[] output, string prefix)
    {
        var query = Assert.Single(output, x => x.StartsWith(prefix)).Substring(prefix.Length);
        Assert.Matches(new Regex("^[A-Za-z0-9%+._~*()!-]+$"), query);
        return WebUtility.UrlDecode(query);
    }

    // Guards the option window: BGM and SE off/on switch the sound and the window's pressable button follows.
    [Fact]
    public void OptionWindowSwitchesBgmAndSeAndOffersTheOtherButtonNextTime()
    {
        _player.Boot();
        _player.Do("frames 200");
        OpenOptions();
        Assert.False(Pressable(Window + "BgmOn"));
        Assert.False(Pressable(Window + "SeOn"));
        _player.Do("click " + Window + "BgmOff", "click " + Window + "SeOff", "click " + Window + "Close", "frames 2");

        Assert.False(SoundManager.Instance.IsPlayBGM());
        // Every source is muted: the music and all effect sources, the combo and loop ones too.
        Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), x => Assert.True(x.mute));

        OpenOptions();
        Assert.False(Pressable(Window + "BgmOff"));
        Assert.False(Pressable(Window + "SeOff"));
        _player.Do("click " + Window + "BgmOn", "click " + Window + "SeOn");
        Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), x => Assert.False(x.mute));
    }

    // Guards the guide setting: off and on are saved, and a new run's window offers the other button.
    [Fact]
    public void GuideSettingIsSavedAndShownByTheNextRunsWindow()
    {
        _player.Boot();
        _player.Do("frames 200");
        OpenOptions();
        Assert.False(Pressable(Window + "GuideOn"));
        _player.Do("click " + Window + "GuideOff");

        _player.Boot();
        _player.Do("frames 200");
        OpenOptions();
        Assert.True(Player.User.UserInformation.IsGuideOff);
        Assert.False(Pressable(Window + "GuideOff"));
        _player.Do("click " + Window + "GuideOn");

        _player.Boot();
        _player.Do("frames 200");
        OpenOptions();
        Assert.True(Pressable(Window + "GuideOff"));
        Assert.False(Pressable(Window + "GuideOn"));
    }

    // Guards the shop's replay button: the demo plays to its end and the game comes back to the shop.
    [Fact]
    public void ShopReplaysTheOpeningDemoAndComesBack()
    {
        _player.ToSelect();
        _player.Do("click BattleMode/Shop", "frames 40", "click Shop/Lists/Info/OpeningDemo", "frames 40");
        Assert.Equal(GameManager.GameStatus.OpeningDemo, Player.Status);

        // No skip: the demo's clip ends by itself after 5 s, then the curtain.
        _player.Do("frames 340");
        Assert.Equal(GameManager.GameStatus.Shop, Player.Status);
        Assert.Equal("Shop", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
