/*
 * Tests the shop screen end to end through the host, mostly on save data written before boot.
 * ToShop points the persistent data path at the test's own folder, has a MiviTraUser set up,
 * changed and saved, then boots to Select and opens the shop. Saved sets up a fresh user from that
 * folder so assertions see what was persisted, not what the screen shows. The remaining helpers
 * read the live scene: shop cards, equip stamps, texts, visibility and animator states. Dispose
 * deletes the data folder afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using MiviTra;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop through the host, on a save written before the boot by the game's own code.</summary>
public class ShopTests : IDisposable
{
    /// <summary>
    /// Each test has its own Player; its DataPath is the folder the save goes to and Dispose
    /// deletes.
    /// </summary>
    private readonly Player _player = new Player();

    public void Dispose() => Directory.Delete(_player.DataPath, true);

    private void ToShop(Action<MiviTraUser> save)
    {
        // Set before the user is built, so its SetUp and Save use this test's folder.
        Application.persistentDataPath = _player.DataPath;
        var user = Saved();
        save(user);
        user.Save();
        _player.ToSelect();
        _player.Do("click BattleMode/Shop", "frames 62");
    }

    /// <summary>The save as a restart would read it.</summary>
    private static MiviTraUser Saved() { var user = new MiviTraUser(); user.SetUp(); return user; }
    private static Transform[] Children(string path) => GameObject.Find(path).transform.Cast<Transform>().ToArray();
    /// <summary>
    /// Keeps only children that carry a ShopItem, using Unity's object-to-bool test on the
    /// component.
    /// </summary>
    private static GameObject[] Cards(string list) => Children("Shop/Lists/" + list).Where(x => x.GetComponent<ShopItem>()).Select(x => x.gameObject).ToArray();
    /// <summary>
    /// Children without an Equiped child are skipped, so positions in the result count only
    /// children that have one.
    /// </summary>
    private static bool[] Stamps() => Children("Shop/Lists/Avatar").Select(x => x.Find("Equiped")).Where(x => x).Select(x => x.gameObject.activeSelf).ToArray();
    /// <summary>
    /// Returns null when nothing is found at path; Question, Popup and Serif rely on this to assert
    /// that a panel is absent.
    /// </summary>
    private static string Text(string path) => GameObject.Find(path)?.GetComponent<Text>().text;
    private static string Text(GameObject card, string path) => card.transform.Find(path).GetComponent<Text>().text;
    private static bool Shown(GameObject card, string path) => card.transform.Find(path).gameObject.activeSelf;
    /// <summary>
    /// Checks only animator layer 0.
    /// </summary>
    private static bool Playing(GameObject obj, string state) => obj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    private static string Question => Text("DialogPanel/BodyPanel/Message");
    private static string Popup => Text("PopupPanel/PopupMessage");
    private static string Serif => Text("Shop/Tencho/Serif");

    // Job: a new player given Ryo on the debug screen finds the master lists, buys an info card, goes back.
    [Fact]
    public void ANewPlayerBuysAnInfoCardFromTheMasterListsAndGoesBack()
    {
        _player.Boot(GameManager.GameStatus.Debug);
        _player.Do("frames 2", "click Debug/RyoPlus", "click Debug/Close", "frames 40", "click Title/Start", "frames 60",
            "click OpeningDemo/Skip", "frames 120", "click BattleMode/Shop", "frames 62");
        var masters = new MiviTraContext().ShopItemMasterCacheRepository;
        // Each list must show every master item of its type, in master order, as name followed by
        // price.
        foreach (var (list, type) in new[] { ("Avatar", ShopItemType.Avatar), ("Stage", ShopItemType.KakoiSanStage), ("Info", ShopItemType.KakoiSanInfomation) })
        {
            Assert.Equal(masters.FindByType(type).Select(x => x.Name + x.Ryo), Cards(list).Select(x => Text(x, "Header/Caption") + Text(x, "Footer/Ryo")));
        }
        // Left and right arrow visibility per stage card, in pairs: three cards give [F,T], [T,T],
        // [T,F], so only the first lacks a left arrow and only the last lacks a right one.
        Assert.Equal(new[] { false, true, true, true, true, false }, Cards("Stage").SelectMany(x => new[] { Shown(x, "LeftArrow"), Shown(x, "RightArrow") }));

        _player.Do("click Lists/Info/ShopItem(Clone)[0]", "frames 2");
        Assert.Equal("チョウさん\nの情報は\n 120 両だぜ\n買ってくかい？", Question);
        Assert.Contains("Achievement reported: GOOGLE_PLAY_ACHIEVEMENT_ID_25 100", _player.Do("click YesNoPanel/Yes", "frames 2"));
        Assert.True(Playing(Cards("Info").Single(x => x.name == "ShopItemPurchased(Clone)"), "ShopPurchasedOpen"));
        // 9880 is the balance after the 120 price; the history holds only item 201. Each Saved()
        // call reads the save again.
        Assert.Equal((9880L, 201L), (Saved().UserInformation.Ryo, Saved().UserShopHistoryList.Single()));

        _player.Do("click Shop/Back", "frames 40");
        Assert.Equal(GameManager.GameStatus.Select, Player.Status);
        Assert.Equal("9880", Text("Select/Header/Ryo"));
    }

    // Guards buying an opponent: short Ryo (keeper, popup) or No buy nothing; its exact price and Yes buy it for Select.
    [Fact]
    public void AnOpponentIsBoughtOnlyWithEnoughRyoAndYesThenJoinsSelect()
    {
        // 1000 Ryo: too little for card 1, exactly the price of card 0.
        ToShop(user => user.CalculationRyo(1000));

        _player.Do("click Lists/Stage/ShopItem(Clone)[1]", "frames 2");
        Assert.Equal(("両が足りねぇな", "こいつを買うには\n両が足りないみてぇだな", null), (Serif, Popup, Question));
        // The touch dismisses the popup; card 0 then asks, and No closes the dialog.
        _player.Do("touch", "frames 60", "click Lists/Stage/ShopItem(Clone)[0]", "frames 2", "click YesNoPanel/No", "frames 2");
        Assert.Null(GameObject.Find("Dialog(Clone)"));
        // The refusal spends nothing and writes no history.
        Assert.Equal((1000L, 0), (Saved().UserInformation.Ryo, Saved().UserShopHistoryList.Count));

        _player.Do("click Lists/Stage/ShopItem(Clone)[0]", "frames 2", "click YesNoPanel/Yes", "frames 2");
        // Paying exactly the balance leaves 0 and records item 313.
        Assert.Equal((0L, 313L), (Saved().UserInformation.Ryo, Saved().UserShopHistoryList.Single()));
        Assert.True(Playing(Cards("Stage")[0], "ShopPurchasedOpen"));
        _player.Do("click Shop/Back", "frames 40", "click BattleMode/Mission", "frames 2");
        // The bought opponent now appears as BattleButton13 in Select's opponent list.
        Assert.NotNull(GameObject.Find("Select/KakoiSan/List/BattleButton13(Clone)"));
    }

    // Guards buying an avatar: Ryo spent, purchase saved and reported, the new card stamped.
    [Fact]
    public void BuyingAnAvatarPutsItOn()
    {
        // 2100 is exactly card 15's price, so the balance ends at 0.
        ToShop(user => user.CalculationRyo(2100));

        Assert.Contains("Achievement reported: GOOGLE_PLAY_ACHIEVEMENT_ID_28 100",
            _player.Do("click Lists/Avatar/ShopItem(Clone)[15]", "frames 2", "click YesNoPanel/Yes", "frames 2"));
        Assert.Equal("「ニチ柄」だな\nきせかえは万屋で\nいつでも変更できるぜ", Popup);
        // Item 116 sets MyKakodama to 16.
        Assert.Equal((0L, 116L, 16), (Saved().UserInformation.Ryo, Saved().UserShopHistoryList.Single(), Saved().UserInformation.MyKakodama));
        // Of the two stampable children, only the second, the new purchase, is stamped.
        Assert.Equal(new[] { false, true }, Stamps());
    }

    // Guards the lock: grey with a popup until the last stage's clear mission is cleared; weekday ones never lock.
    [Fact]
    public void AvatarsAreLockedUntilTheirOpponentsLastStageIsCleared()
    {
        ToShop(user =>
        {
            // Clear rows for battle 1 stage 5 and battle 2 stage 3; with these, cards 1 and 2 stay
            // grey while card 0 unlocks.
            user.CalculationRyo(10000);
            user.UserMissonHistoryList.Add(new UserMissonHistory { BattleId = 1, StageId = 5, Serial = 1, IsClear = true });
            user.UserMissonHistoryList.Add(new UserMissonHistory { BattleId = 2, StageId = 3, Serial = 2, IsClear = true });
        });

        var cards = Cards("Avatar");
        // A card counts as grey when its first Image has a red channel below 1.
        Assert.Equal(new[] { false, true, true, false }, new[] { 0, 1, 2, 15 }.Select(i => cards[i].GetComponentInChildren<Image>().color.r < 1));
        _player.Do("click Lists/Avatar/ShopItem(Clone)[1]", "frames 2");
        Assert.Equal(("フジを\nクリアすると\n買えるようになるぜぃ", null), (Popup, Question));
        // A finger held down taps the popup once.
        var oks = 0;
        // Counts OK events so the held touch below can be checked.
        GameObject.Find("Dialog(Clone)").GetComponent<Dialog>().OnOkAsObservable().Subscribe(_ => oks++);
        foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Stationary, TouchPhase.Stationary })
        {
            // One Began frame, then two Stationary frames; only the Began may fire OK.
            Input.touches = new[] { new Touch { phase = phase } };
            Host.Frames(1);
        }
        // Empties the touches so later frames see no finger.
        Input.touches = new Touch[0];
        Assert.Equal(1, oks);
        _player.Do("frames 60", "click Lists/Avatar/ShopItem(Clone)[0]", "frames 2");
        // Card 0 is unlocked now and asks its price instead of showing a popup.
        Assert.Equal("「チョウ柄」\nを買うには \n600 両必要だぜ\n買ってくかい？", Question);
    }

    // Guards choosing a bought avatar or the basic pattern: the stamp moves there, the next ball wears it.
    [Theory]
    [InlineData("Lists/Avatar/AvatarPurchased(Clone)[1]", "「ゲツ柄」\nに変更したぜ", 2, "ImgBall18")]
    [InlineData("Lists/Avatar/Kakodama", "「基本の柄」に変更したぜ", 0, "ImgBall1")]
    public void ChoosingAnAvatarMovesTheStampAndDressesTheNextBall(string button, string popup, int stamped, string ball)
    {
        // Owns 116 and 117 with 116 worn, so the stamp starts at index 1: basic pattern 0, then
        // the two bought cards.
        ToShop(user => { user.UserShopHistoryList.AddRange(new long[] { 116, 117 }); user.SelectAvatar(116, 16); });

        _player.Do("click " + button, "frames 2");
        Assert.Equal(popup, Popup);
        Assert.Equal(Enumerable.Range(0, 3).Select(i => i == stamped), Stamps());

        // Starts the first stage of opponent 1 so the ball spawns wearing the chosen avatar.
        _player.Do("touch", "frames 60", "click Shop/Back", "frames 40", "click BattleMode/Mission", "frames 2",
            "click KakoiSan/List/BattleButton01(Clone)", "frames 2", "click Stage/List/StageItem(Clone)", "frames 60");
        Assert.Equal(ball, GameObject.FindWithTag("Player").GetComponent<Ball2D>().AvatarName);
    }

    // Guards the info window: name, description and only the last opened opponent's character, Damage on its button.
    [Fact]
    public void ABoughtInfoCardShowsItsOpponent()
    {
        // Owns info items 201 and 202, so both cards show as purchased.
        ToShop(user => user.UserShopHistoryList.AddRange(new long[] { 201, 202 }));

        // The first card's window is closed before the second opens; the button click should play
        // Damage.
        _player.Do("click Lists/Info/ShopItemPurchased(Clone)[0]", "frames 2", "click InfoWindow/Window/Close",
            "click Lists/Info/ShopItemPurchased(Clone)[1]", "frames 2", "click KakoiSanBase/Button", "frames 1");

        Assert.Equal(("フジさん", "山のように動じないカコイさん。"), (Text("Window/Header/Caption"), Text("Window/Footer/Description")));
        // One character child: the second card's opponent replaced the first.
        Assert.Equal(new[] { "Kakoisan02(Clone)" }, Children("KakoiSanBase/KakoiMask").Select(x => x.name));
        Assert.True(Playing(GameObject.Find("KakoiMask/Kakoisan02(Clone)"), "Damage"));
    }
}
