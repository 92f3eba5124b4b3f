using MiviTra;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The prefabs the scripts load by path, registered with the stand-in's Resources. Art is blank.</summary>
    public static class Prefabs
    {
        /// <summary>
        /// Effects is registered before Balls and Blocks, because those load the Refrect and
        /// BlockCrash prefabs at build time. Reordering would leave those fields holding whatever
        /// Load returns for an unregistered path.
        /// </summary>
        public static void Register()
        {
            Dialog();
            OptionWindow();
            Effects();
            Balls();
            Blocks();
            SelectItems();
            ShopCards();
            // Each id is formatted with two digits, so id 7 registers Kakoisan07, BG07 and Tips07.
            for (var id = 1; id <= 22; id++)
            {
                var character = Root("Kakoisan" + id.ToString("00"));
                // Each tuple gives a state, its length in seconds, the state that follows it, and
                // its events. Damage lasts 0.5 and returns to Default, while Lose has no follow-on
                // state.
                Animator(character, "Default", ("Damage", 0.5f, "Default", null), ("Lose", 1f, null, null));
                Resources.Register("Prefabs/Character/" + character.name, character);
                var background = Root("BG" + id.ToString("00"));
                Animator(background, "BgStart", ("BgStart", 1f, "BgStay", null), ("BgFinish", 1f, null, null));
                Resources.Register("Prefabs/BG/" + background.name, background);
                Resources.Register("Prefabs/Tips/Tips" + id.ToString("00"), Root("Tips" + id.ToString("00")));
            }
        }

        private static void Dialog()
        {
            var root = Root("Dialog");
            root.AddComponent<Image>();
            var dialog = root.AddComponent<MiviTra.Dialog>();
            var popup = new GameObject("PopupPanel", typeof(RectTransform));
            popup.transform.SetParent(root.transform, false);
            // The popup panel starts hidden and is handed to the Dialog as its PopupPanel.
            popup.SetActive(false);
            Set(dialog, "PopupPanel", popup);
            Set(dialog, "PopupMessage", Text(popup, "PopupMessage"));
            // Panels made with Inactive start hidden; panels made with Obj start shown.
            Set(dialog, "DialogPanel", Inactive(root, "DialogPanel"));
            Set(dialog, "HeaderPanel", Obj(root, "DialogPanel/HeaderPanel"));
            Set(dialog, "Caption", Text(root, "DialogPanel/HeaderPanel/Caption"));
            Set(dialog, "BodyPanel", Obj(root, "DialogPanel/BodyPanel"));
            Set(dialog, "Message", Text(root, "DialogPanel/BodyPanel/Message"));
            Set(dialog, "FooterPanel", Obj(root, "DialogPanel/FooterPanel"));
            Set(dialog, "OkOnlyPanel", Inactive(root, "DialogPanel/FooterPanel/OkOnlyPanel"));
            Set(dialog, "OkCancelPanel", Inactive(root, "DialogPanel/FooterPanel/OkCancelPanel"));
            Set(dialog, "YesNoPanel", Inactive(root, "DialogPanel/FooterPanel/YesNoPanel"));
            foreach (var button in new[] { "OkOnlyPanel/OK", "OkCancelPanel/OK", "OkCancelPanel/Cancel", "YesNoPanel/Yes", "YesNoPanel/No" })
            {
                Button(root, "DialogPanel/FooterPanel/" + button);
            }
            Resources.Register("Prefabs/UI/Dialog", root);
        }

        /// <summary>The title's option window; the title opens a fresh copy each time.</summary>
        private static void OptionWindow()
        {
            var root = Root("OptionWindow");
            var window = root.AddComponent<MiviTra.OptionWindow>();
            foreach (var name in new[] { "bgmOn", "bgmOff", "SeOn", "SeOff", "GuideOn", "GuideOff" })
            {
                // The field takes the lower-case spelling and the object a capitalised one.
                // "bgmOn" fills bgmOnButton from the object "BgmOn", and the Title scene wires its
                // clicks by that object name.
                Set(window, name + "Button", Button(root, char.ToUpper(name[0]) + name.Substring(1)));
            }
            Button(root, "Close");
            Resources.Register("Prefabs/UI/OptionWindow", root);
        }

        private static void Effects()
        {
            // These names must match the paths the scripts load, letter for letter.
            foreach (var name in new[] { "HommigBezier", "FinalHommig" })
            {
                var effect = Root(name);
                effect.AddComponent<HommingBezier>();
                effect.AddComponent<TrailRenderer>();
                Resources.Register("Prefabs/Effect/" + name, effect);
            }
            foreach (var name in new[] { "BallCrash", "Refrect", "BlockCrash" })
            {
                Resources.Register("Prefabs/Effect/" + name, Root(name));
            }

            var comboText = Root("ComboText");
            Set(comboText.AddComponent<ComboTxt>(), "Text", comboText.AddComponent<TextMesh>());
            Resources.Register("Prefabs/UI/ComboText", comboText);

            var comboTextNew = Root("ComboTextNew");
            Set(comboTextNew.AddComponent<ComboTextNew>(), "Text", Text(comboTextNew, "Text"));
            // The event "0.5:AnimationFinish" falls on the clip's last moment, so the call comes
            // as the clip ends.
            Animator(comboTextNew, "ComboAnimation", ("ComboAnimation", 0.5f, null, "0.5:AnimationFinish"));
            Resources.Register("Prefabs/UI/ComboTextNew", comboTextNew);

            var line = Root("Line");
            line.AddComponent<LineRenderer>();
            Resources.Register("Prefabs/Game/Line", line);
        }

        private static void Balls()
        {
            var ball = Root("Ball", "Player");
            Set(ball.AddComponent<Ball2D>(), "RefrectPrefab", Resources.Load("Prefabs/Effect/Refrect"));
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<SpriteRenderer>();
            ball.AddComponent<TrailRenderer>();
            ball.AddComponent<CircleCollider2D>();
            Inactive(ball, "BallArrow").AddComponent<SpriteRenderer>();
            Resources.Register("Prefabs/Ball/Ball", ball);

            var secondBall = Root("SecondBall", "SecondBall");
            secondBall.AddComponent<SecondBall>();
            secondBall.AddComponent<Rigidbody2D>();
            secondBall.AddComponent<SpriteRenderer>();
            secondBall.AddComponent<CircleCollider2D>();
            Resources.Register("Prefabs/Ball/SecondBall", secondBall);
        }

        private static void Blocks()
        {
            foreach (var kind in new[] { "Normal", "Big", "SpUp", "Add" })
            {
                // Normal blocks are tagged Block01; every other kind is tagged Block02.
                var block = Root("Block" + kind, kind == "Normal" ? "Block01" : "Block02");
                // On the Block layer, so a ball on the BallPool layer passes through it in
                // Host.Hit.
                block.layer = MiviTraConst.Layers.Block;
                block.AddComponent<Block>();
                block.AddComponent<BoxCollider2D>();
                block.AddComponent<SpriteRenderer>();
                Animator(block, null, ("Block" + kind + "Birth", 0.5f, "Block" + kind + "Stay", null));
                Resources.Register("Prefabs/Block/Block" + kind, block);
            }

            var kako = Root("KakoBlock", "Kako");
            // Kako blocks go on a layer of their own, apart from the Block layer.
            kako.layer = MiviTraConst.Layers.Kakoi;
            Set(kako.AddComponent<KakoBlock>(), "Clash_prefab", Resources.Load("Prefabs/Effect/BlockCrash"));
            kako.AddComponent<SpriteRenderer>();
            kako.AddComponent<BoxCollider2D>();
            Resources.Register("Prefabs/Block/KakoBlock", kako);
        }

        private static void SelectItems()
        {
            for (var id = 1; id <= 22; id++)
            {
                // Ids 1 to 15 are battle buttons with a Button, a BattleItem and a count text. Ids
                // 16 to 22 are bare daily buttons.
                var name = (id <= 15 ? "BattleButton" : "DailyButton") + id.ToString("00");
                var button = Root(name);
                if (id <= 15)
                {
                    button.AddComponent<Button>();
                    button.AddComponent<BattleItem>();
                    Text(button, "BattleFrame/Battle_num");
                }
                Resources.Register("Prefabs/Select/" + name, button);
            }
            Resources.Register("Prefabs/Select/ArrowDown", Root("ArrowDown"));
            Resources.Register("Prefabs/Select/ArrowUP", Root("ArrowUP"));

            var stage = Root("StageItem");
            stage.AddComponent<Button>();
            var item = stage.AddComponent<StageItem>();
            item.uiTextStageId = Text(stage, "StageId");
            item.Mission1_Detail = Text(stage, "Mission1");
            item.Mission2_Detail = Text(stage, "Mission2");
            item.Mission3_Detail = Text(stage, "Mission3");
            // Each star carries text, so Show lists it while it is active.
            item.Star1 = Text(stage, "Star1", "★").gameObject;
            item.Star2 = Text(stage, "Star2", "★").gameObject;
            item.Star3 = Text(stage, "Star3", "★").gameObject;
            item.RightArrow = Inactive(stage, "RightArrow");
            item.LeftArrow = Inactive(stage, "LeftArrow");
            Resources.Register("Prefabs/Select/StageItem", stage);
        }

        /// <summary>Shop cards: not bought, bought, and a bought avatar with its stamps.</summary>
        private static void ShopCards()
        {
            foreach (var name in new[] { "ShopItem", "ShopItemPurchased", "AvatarPurchased" })
            {
                var card = Root(name);
                card.AddComponent<Button>();
                var item = name == "AvatarPurchased" ? card.AddComponent<PurchasedAvatarItem>() : card.AddComponent<ShopItem>();
                Text(card, "Header/Caption");
                // Only the unbought card has a price text.
                if (name == "ShopItem") Text(card, "Footer/Ryo");
                Add<Image>(card, "Body/Image");
                item.LeftArrow = Inactive(card, "LeftArrow");
                Set(item, "rightArrow", Inactive(card, "RightArrow"));
                Set(item, "purchasedAnimator", Animator(card, null, ("ShopPurchasedOpen", 1f, null, null)));
                // Only the bought avatar card has the purchased and equipped markers.
                if (item is PurchasedAvatarItem)
                {
                    Set(item, "purchasedObj", Obj(card, "Purchased"));
                    Set(item, "equipedObj", Inactive(card, "Equiped"));
                }
                Resources.Register("Prefabs/Shop/" + name, card);
            }
        }
    }
}
