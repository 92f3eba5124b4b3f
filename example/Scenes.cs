using System;
using System.Collections.Generic;
using MiviTra;
using Mivitra;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Each scene's objects: those the scripts look up by path or tag, the serialized fields they read, and the
    /// wiring of the buttons, as the editor's scenes hold them.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Keys must match scene names exactly. A scene with no entry makes the indexer throw
        /// KeyNotFoundException when it loads. Game and DailyGame share one builder.
        /// </summary>
        private static readonly Dictionary<string, Func<GameObject>> Builders = new Dictionary<string, Func<GameObject>>
        {
            { "Signature", Signature }, { "Title", Title }, { "OpeningDemo", OpeningDemo }, { "Select", Select },
            { "Game", () => Game(false) }, { "DailyGame", () => Game(true) }, { "Result", Result },
            { "DailyResult", DailyResult }, { "Shop", Shop }, { "Debug", Debug }
        };

        /// <summary>
        /// The tree is built and wired before its root is activated.
        /// </summary>
        public static void Build(string scene) => Builders[scene]().SetActive(true);

        /// <summary>The logo clip ends by asking for the title.</summary>
        private static GameObject Signature()
        {
            var root = Root("Signature");
            var logo = Add<OpeningDemoControll>(root, "Logo");
            Set(logo, "SceneChanger", SceneChanger(root));
            // The GetSet event sits at the clip's full length of 2 seconds, so it fires as the
            // clip ends.
            Animator(logo.gameObject, "Signature", ("Signature", 2f, null, "2:GetSet"));
            return root;
        }

        private static GameObject Title()
        {
            var root = Root("Title", "CanvasRoot");
            // One controller type serves Title, OpeningDemo and Shop. In each, GetSet moves on
            // through the SceneChanger set here.
            var control = Set(Add<OpeningDemoControll>(root, "TitleController"), "SceneChanger", SceneChanger(root));
            Button(root, "Start", control.GetSet);
            var sns = Add<SnsTitleUIBotton>(root, "Sns");
            Button(root, "Sns/Line", sns.LineBotton);
            Button(root, "Sns/Twitter", sns.TwitterBotton);
            Button(root, "Sns/Terms", sns.GotoNoticeURL);
            Button(root, "Sns/Achievement", sns.AchievementBotton);
            // A fresh copy of the window is made on each press, so its listeners are wired per
            // copy. Close destroys the copy, and the next press starts again from the prefab.
            Button(root, "Option", () =>
            {
                var window = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/OptionWindow"));
                window.transform.SetParent(root.transform, false);
                var option = window.GetComponent<OptionWindow>();
                Click(window, "BgmOn", () => option.OnBgmButton(true));
                Click(window, "BgmOff", () => option.OnBgmButton(false));
                Click(window, "SeOn", () => option.OnSeButton(true));
                Click(window, "SeOff", () => option.OnSeButton(false));
                // The argument tells whether the guide is off, so the On button passes false.
                Click(window, "GuideOn", () => option.OnGuideOff(false));
                Click(window, "GuideOff", () => option.OnGuideOff(true));
                // Added after the click handlers, so each handler runs before its button locks;
                // listeners run in the order they were added.
                foreach (var name in new[] { "Bgm", "Se", "Guide" }) Pair(ButtonAt(window, name + "On"), ButtonAt(window, name + "Off"));
                Click(window, "Close", () => Object.Destroy(window));
            });
            return root;
        }

        private static void Click(GameObject parent, string path, Action action) =>
            ButtonAt(parent, path).onClick.AddListener(() => action());

        /// <summary>
        /// A missing path makes Transform.Find return null, and the GetComponent call then throws.
        /// </summary>
        private static Button ButtonAt(GameObject parent, string path) => parent.transform.Find(path).GetComponent<Button>();

        /// <summary>As an On/Off pair's OnClick lists do in the scene: after its handler, the pressed button locks and its partner unlocks.</summary>
        private static void Pair(Button on, Button off)
        {
            on.onClick.AddListener(() =>
            {
                // The pressed button can no longer be clicked, and Host.Click reports it as not
                // interactable until its partner is pressed.
                on.interactable = false;
                off.interactable = true;
            });
            off.onClick.AddListener(() =>
            {
                off.interactable = false;
                on.interactable = true;
            });
        }

        /// <summary>The demo clip ends by going on, or the skip button does.</summary>
        private static GameObject OpeningDemo()
        {
            var root = Root("OpeningDemo");
            var demo = Set(Add<OpeningDemoControll>(root, "Demo"), "SceneChanger", SceneChanger(root));
            Animator(demo.gameObject, "Demo", ("Demo", 5f, null, "5:GetSet"));
            Button(root, "Skip", demo.GetSet);
            return root;
        }

        private static GameObject Select()
        {
            var root = Root("Select", "CanvasRoot");
            var select = Add<SelectControll>(root, "SelectController");
            select.SceneChanger = SceneChanger(root);
            select.CurrentAllGold = Text(root, "Header/Ryo");
            select.DailyHiScore = Text(root, "Header/DailyHiScore");
            select.SelectBattleModeText = Obj(root, "Header/BattleModeText");
            select.SelectKakoiSanText = Obj(root, "Header/KakoiSanText");
            select.SelectStageText = Obj(root, "Header/StageText");
            select.SelectDailyText = Obj(root, "Header/DailyText");
            select.KakoisanBgImage = Obj(root, "KakoisanBgImage");
            select.GoToMovie = Obj(root, "Movie");
            Button(root, "Back", select.BackBotton);

            select.SelectBattleMode = Obj(root, "BattleMode");
            Button(root, "BattleMode/Mission", select.GoToSelect2);
            Button(root, "BattleMode/Daily", select.GoToSelect4);
            Button(root, "BattleMode/Shop", select.GoToShop);
            Button(root, "BattleMode/Achievement", select.OnAchievementButton);

            select.SelectKakoisan = Inactive(root, "KakoiSan");
            Add<BattleItemScrollController>(root, "KakoiSan/List");
            select.SelectStage = Inactive(root, "Stage");
            Add<ScrollRect>(root, "Stage/List");
            select.StageContext = Add<StageItemScrollController>(root, "Stage/List").gameObject;

            select.SelectDaily = Inactive(root, "Daily");
            select.DailyKakoisan = Obj(root, "Daily/Kakoisan");
            Button(root, "Daily/Start", select.GoToDaily);
            return root;
        }

        /// <summary>The play scene of either mode: the mission's Game or the DailyGame.</summary>
        private static GameObject Game(bool daily)
        {
            var root = Root(daily ? "DailyGame" : "Game", "CanvasRoot");
            // The two modes keep their header and their Kakoisan info under different roots.
            var header = daily ? "DailyBattleHeader/" : "BattleHeader/";
            // Ends with a slash for joining child paths; the slash is trimmed where the info
            // object itself is meant.
            var info = daily ? "DailyBattleHeader/KakoisanBaseDaily/KakoisanInfo/" : "KakoisanBase/KakoisanInfo/";
            SceneChanger(root, header + "SceneChanger");
            Animator(Obj(root, header + "UI_START"), "UIAnimStay",
                ("UI_Anim_Ready", 1.5f, null, null), ("UI_Anim_GO", 1f, null, null), ("UITimeOver", 1.5f, null, null),
                ("UIRingOut", 1f, null, null), ("UIBreakMore", 1f, null, null), ("UI_Anim_Finish", 2f, null, null),
                ("UIGameSet", 1.5f, null, null));
            Animator(Obj(root, info.TrimEnd('/')), "GameKakoisanInfoOpen");
            Obj(root, info + "KakoiMask", "KakoisanMask");
            if (daily)
            {
                // Daily mode puts Text directly on the tagged CountDown and Time objects. Mission
                // mode gives them child Text objects instead.
                Text(root, info + "BGImage/DailyHP/HP_Base/GekiPanel/GekiText", "0");
                Obj(root, header + "CountDown", "CountDown").AddComponent<Text>();
                Obj(root, header + "Time", "Time").AddComponent<Text>();
            }
            else
            {
                Text(root, header + "CountDown/Text");
                Text(root, header + "BGImage/TimeBG/Time");
                var hp = Add<KakoisanHP>(root, info + "BGImage/HP");
                hp.HpBody = Add<Image>(root, info + "BGImage/HP/Body");
                hp.HpNum = Text(root, info + "BGImage/HP/Num");
            }

            var walls = Add<Walls2D>(root, "Walls2D");
            // With a body on Walls2D, a hit on any of its child colliders also reaches Walls2D in
            // Host.Hit.
            walls.gameObject.AddComponent<Rigidbody2D>();
            walls.SwipGuideSp = Add<Image>(root, "UI/SwipGuide");
            walls.Camera = Add<Camera>(root, "Main Camera");
            Add<ComboEffector>(root, "ComboAnim", "ComboAnim");
            var lines = Add<LineManager>(root, "LineManager");
            Set(lines, "_CircleSprite", Obj(root, "LineManager/Circle"));
            Set(lines, "prefabLine", Resources.Load("Prefabs/Game/Line"));

            var stage = Add<StageManager>(root, "StageManager");
            stage.StageBlockHolder = Obj(root, "Blocks");
            stage.StageWalls2D = walls;
            stage.StageBlockManager = Add<BlockManager>(root, "BlockManager");
            stage.StageAoriPanel = Inactive(root, "UI/AoriPanel");
            stage.StageReadyToStartPanel = Obj(root, "UI/ReadyPanel");
            stage.StagePoseButton = Button(root, "UI/PoseButton", stage.OnPoseButton).gameObject;

            var pose = Add<PoseWindow>(root, "UI/PoseWindow");
            // The pause window starts hidden. Close only hides it again and keeps its state.
            pose.gameObject.SetActive(false);
            var bgmOn = Button(root, "UI/PoseWindow/BgmOn", () => pose.OnBgmButton(true));
            var bgmOff = Button(root, "UI/PoseWindow/BgmOff", () => pose.OnBgmButton(false));
            var seOn = Button(root, "UI/PoseWindow/SeOn", () => pose.OnSeButton(true));
            var seOff = Button(root, "UI/PoseWindow/SeOff", () => pose.OnSeButton(false));
            // Set returns the component it was given, so these calls nest.
            Set(Set(Set(Set(pose, "bgmOnButton", bgmOn), "bgmOffButton", bgmOff), "SeOnButton", seOn), "SeOffButton", seOff);
            Pair(bgmOn, bgmOff);
            Pair(seOn, seOff);
            Button(root, "UI/PoseWindow/Close", () => pose.gameObject.SetActive(false));
            stage.StagePoseWindow = pose.gameObject;

            stage.StageGameOverPanel = Inactive(root, "UI/GameOverPanel");
            // Only the mission game gets Retry and Select buttons and a GameOverWindow. In daily
            // mode the game-over panel is a bare object.
            if (!daily)
            {
                Button(root, "UI/PoseWindow/Retry", () =>
                {
                    // The retry handler runs first, and then the window hides.
                    pose.OnReTryButton();
                    pose.gameObject.SetActive(false);
                });
                Button(root, "UI/PoseWindow/Select", pose.OnSelectButton);
                var gameOver = Add<GameOverWindow>(root, "UI/GameOverPanel");
                Button(root, "UI/GameOverPanel/Retry", gameOver.OnReTryButton);
                Button(root, "UI/GameOverPanel/Select", gameOver.OnSelectButton);
            }
            return root;
        }

        private static GameObject Result()
        {
            var root = Root("Result", "CanvasRoot");
            var result = Add<ResultControll>(root, "ResultController");
            result.TotalMoney = Text(root, "Header/TotalMoney");
            result.BattleNum = Text(root, "Window/BattleNum");
            result.TurnNum = Text(root, "Window/TurnNum");
            result.OneFightMoney = Text(root, "Window/Life");
            result.Combo1 = Text(root, "Window/Combo");
            result.Combo2 = Text(root, "Window/ComboBonus");
            result.Time1 = Text(root, "Window/Time");
            result.Time2 = Text(root, "Window/TimeBonus");
            result.FightMoneyText = Text(root, "Window/FightMoney");
            for (var serial = 1; serial <= 3; serial++)
            {
                var mission = Obj(root, "Missions/Mission" + serial);
                Set(result, "Mission" + serial, mission);
                // Field names are built from the serial: serial 2 fills Mission2,
                // Mission2Animator, Mission2Image and Mission2Text.
                Set(result, "Mission" + serial + "Animator", Animator(mission, "Default", ("ClearedStart", 0.5f, "ClearedStay", null)));
                Set(result, "Mission" + serial + "Image", Add<Image>(root, "Missions/Mission" + serial + "/Stamp"));
                Set(result, "Mission" + serial + "Text", Text(root, "Missions/Mission" + serial + "/Text"));
            }
            result.Canvas = root;
            result.MissionClearPanel = Inactive(root, "MissionClearPanel");
            var clear = Set(result.MissionClearPanel.AddComponent<MissionClearPanel>(), "resultControll", result);
            Animator(clear.gameObject, "MissionClear", ("MissionClear", 1.5f, null, "1.5:AnimationEnd"));
            Set(result, "SceneChanger", SceneChanger(root));
            // Step 1 leads straight into step 2. Steps 3 and 4 have no state before them, so they
            // play only when asked for. Each one-second step calls its start callback at 0 and its
            // end callback at 1.
            Set(result, "ResultAnimator", Animator(result.gameObject, "UIResultMissionStep1",
                ("UIResultMissionStep1", 1f, "UIResultMissionStep2", null),
                ("UIResultMissionStep2", 1f, null, "0:UiResultAnimStep2StartCallback 1:UiResultAnimStep2EndCallback"),
                ("UIResultMissionStep3", 1f, null, "0:UiResultAnimStep3StartCallback 1:UiResultAnimStep3EndCallback"),
                ("UIResultMissionStep4", 1f, null, "0:UiResultAnimStep4StartCallback 1:UiResultAnimStep4EndCallback")));

            var window = Add<ResultMissionWindow>(root, "Window");
            Set(window, "WindowImage", window.gameObject.AddComponent<Image>());
            Set(window, "BattleNum", result.BattleNum);
            var name = Text(root, "Window/KakoisanName");
            // Disabled, so Show leaves the name out.
            name.enabled = false;
            Set(window, "KakoisanName", name);

            Button(root, "Tap", result.OnButton);
            Button(root, "Line", result.LineBotton);
            Button(root, "Twitter", result.TwitterBotton);
            return root;
        }

        private static GameObject DailyResult()
        {
            var root = Root("DailyResult", "CanvasRoot");
            var result = Add<DailyResultControll>(root, "DailyResultController");
            // Each field name matches its child's name under Window.
            foreach (var name in new[] { "BlockNum", "BlockReward", "BlockRewards", "Combo", "ComboBonus", "Reward1", "Reward2", "Reward3",
                         "BeatNum", "BeatReward", "BeatRewards", "KakoOutNum", "KakoOutReward", "KakoOutRewards" })
            {
                Set(result, name, Text(root, "Window/" + name));
            }
            result.FightMoneyText = Text(root, "Window/FightMoney");
            result.AmountText = Text(root, "Header/Amount");
            Set(result, "ExtraRecord", Text(root, "Window/ExtraRecord"));
            Set(result, "ExCover", Add<Image>(root, "Window/ExCover"));
            Set(result, "SceneChanger", SceneChanger(root));
            Set(result, "UIDailyResultAnimator", Animator(result.gameObject, "UIResultDailyStep1",
                ("UIResultDailyStep1", 1f, "UIResultDailyStep2", null),
                ("UIResultDailyStep2", 1f, null, "0:AnimStep2StartCallback 1:AnimStep2EndCallback"),
                ("UIResultDailyStep3", 1f, null, "0:AnimStep3StartCallback 1:AnimStep3EndCallback"),
                ("UIResultDailyStepEx", 1f, null, "1:AnimStepExEndCallBack")));

            var newRecord = Set(Add<DailyResultNewRecord>(root, "NewRecord"), "dailyResultControll", result);
            var newRecordAnimator = Animator(newRecord.gameObject, null, ("UIResultNewRecord", 1.5f, null, "1.5:AnimEndCallBack"));
            // Disabled, so the new-record clip does not play when the scene loads.
            newRecordAnimator.enabled = false;
            Set(result, "NewRecord", newRecordAnimator);

            Button(root, "Tap", result.OnButton);
            Button(root, "Select", result.GoToSelect);
            Button(root, "Shop", result.GoToShop);
            Button(root, "Line", result.LineBotton);
            Button(root, "Twitter", result.TwitterBotton);
            return root;
        }

        private static GameObject Shop()
        {
            var root = Root("Shop", "CanvasRoot");
            var control = Set(Add<OpeningDemoControll>(root, "ShopController"), "SceneChanger", SceneChanger(root));
            Button(root, "Back", control.GetSet);
            var tencho = Set(Add<TenchoBot>(root, "Tencho"), "serifText", Text(root, "Tencho/Serif"));

            var info = Inactive(root, "InfoWindow");
            Text(info, "Window/Header/Caption");
            Obj(info, "Window/Body/KakoiSanBase/KakoiMask");
            Button(info, "Window/Body/KakoiSanBase/Button");
            Text(info, "Window/Footer/Description");
            Button(info, "Window/Close", () => info.SetActive(false));

            // All three lists share one info window and one Tencho.
            var lists = new[] { ("Avatar", ShopItemType.Avatar), ("Stage", ShopItemType.KakoiSanStage), ("Info", ShopItemType.KakoiSanInfomation) };
            foreach (var (name, type) in lists)
            {
                var list = Add<ShopItemScrollController>(root, "Lists/" + name);
                list.Type = type;
                Set(list, "DefaultPrefab", Resources.Load("Prefabs/Shop/ShopItem"));
                // Bought items show the AvatarPurchased card in the Avatar list and the
                // ShopItemPurchased card in the other lists.
                Set(list, "PurchasedPrefab", Resources.Load(type == ShopItemType.Avatar ? "Prefabs/Shop/AvatarPurchased" : "Prefabs/Shop/ShopItemPurchased"));
                Set(list, "InfoWindowPanel", info);
                Set(list, "tenchoBot", tencho);
            }

            var kakodama = Add<ShopAvatarKakodamaButton>(root, "Lists/Avatar/Kakodama");
            Set(kakodama, "kakodamaButton", kakodama.gameObject.AddComponent<Button>());
            Set(kakodama, "purchasedObj", Obj(root, "Lists/Avatar/Kakodama/Purchased"));
            Set(kakodama, "equipedObj", Obj(root, "Lists/Avatar/Kakodama/Equiped"));
            var demo = Add<ShopOpeningDemoButton>(root, "Lists/Info/OpeningDemo");
            Set(demo, "ShopOpeningDemo", demo.gameObject.AddComponent<Button>());
            return root;
        }

        private static GameObject Debug()
        {
            var root = Root("Debug", "CanvasRoot");
            var debug = Add<DebugController>(root, "DebugController");
            Button(root, "Clear", debug.Clear);
            Button(root, "FullOpen", debug.FullOpen);
            Button(root, "RyoPlus", debug.RyoPlus);
            Button(root, "AchievementTest", debug.AchievemetTest);
            Button(root, "Close", debug.Close);
            return root;
        }
    }
}
