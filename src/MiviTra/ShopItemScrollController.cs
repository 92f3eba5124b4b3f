/*
 * Builds one page of shop cards for a single ShopItemType and wires each card's button to preview,
 * buy or use the item. Build reads the item masters for Type and marks an item as purchased when
 * its Id is in the user's shop history. It then instantiates either a priced card or a purchased
 * card under this transform. SetButtonFunction attaches the click behaviour for each case, and
 * IsMoneyInHand chooses between the buy dialog and a not-enough-money popup. A confirmed purchase
 * is recorded through the user object, then ReBuild destroys the breakable cards and runs Build
 * again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using UniRx;

namespace MiviTra
{
    /// <summary>
    /// Start builds the page once. Every later refresh must go through ReBuild, because calling
    /// Build alone would append a second set of cards next to the old ones.
    /// </summary>
    public class ShopItemScrollController : MonoBehaviour
    {
        /// <summary>
        /// Card for items not yet bought. Build expects Header/Caption, Footer/Ryo and Body
        /// children, plus ShopItem and Button components.
        /// </summary>
        [SerializeField]
        private GameObject DefaultPrefab;

        /// <summary>
        /// Card for bought items. It needs the same parts as DefaultPrefab except Footer/Ryo. On
        /// the avatar page it also needs an IPurchasedAvatarItem component for the selection stamp.
        /// </summary>
        [SerializeField]
        private GameObject PurchasedPrefab;

        /// <summary>
        /// Detail window shown when a bought information item is clicked. Its child paths are
        /// looked up by name on every click.
        /// </summary>
        [SerializeField]
        private GameObject InfoWindowPanel;

        /// <summary>
        /// Shop keeper character that speaks a line after a purchase or when money is short.
        /// </summary>
        [SerializeField]
        private TenchoBot tenchoBot;

        /// <summary>
        /// Chooses which item masters are listed and which branch of every switch runs. Any value
        /// other than Avatar, KakoiSanStage and KakoiSanInfomation makes SetBodyImage and
        /// SetButtonFunction throw ArgumentOutOfRangeException.
        /// </summary>
        public ShopItemType Type;

        /// <summary>
        /// Animator of the character currently shown in the info window. It is overwritten on each
        /// info click, so the attack button always drives the newest character.
        /// </summary>
        private Animator _animator;

        /// <summary>
        /// Id of the stage or information item just bought. It is set before ReBuild so the rebuilt
        /// purchased card can play its purchase animation. Avatar purchases leave it untouched.
        /// </summary>
        private long? _buyHistory;

        private void Start()
        {
            Build();
        }

        /// <summary>
        /// Clearing it here stops a purchase from an earlier visit from animating again when the
        /// page is enabled later.
        /// </summary>
        public void OnEnable()
        {
            _buyHistory = null;
        }

        /// <summary>
        /// Each child must carry a component implementing IShopItem, because the GetComponent
        /// result is used without a check. Children whose UnBreakable returns true, such as the
        /// opening demo button, are kept, and the new cards are appended after them.
        /// </summary>
        public void ReBuild()
        {
            // The children are copied to an array first, so destroying them does not disturb the
            // enumeration.
            var children = gameObject.Children().ToArray();
            if (children.Any())
            {
                foreach (var child in children)
                {
                    var item = child.GetComponent<IShopItem>();
                    if (!item.UnBreakable())
                    {
                        Destroy(child);
                    }
                }
            }

            Build();
        }

        /// <summary>
        /// SpriteSheet から指定したスプライトを取得
        /// </summary>
        /// <param name="fileName">指定するスプライトのファイル名</param>
        /// <param name="spriteName">取得するスプライトの名前</param>
        /// <returns></returns>
        public Sprite GetSprite(string fileName, string spriteName)
        {
            // Loads every sprite in the named resource sheet on each call. Returns the first
            // sprite whose name equals spriteName exactly, or null when none matches or the sheet
            // is missing.
            var sprites = Resources.LoadAll<Sprite>(fileName);
            return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
        }

        /// <summary>
        /// Creates one card per master in the order the repository returns them, so sibling order
        /// and arrow placement both follow that order.
        /// </summary>
        void Build()
        {
            var itemMasterList = ResultManager.Instance.MiviTraContext.ShopItemMasterCacheRepository.FindByType(Type);

            var itemList = itemMasterList.Select(x =>
            {
                var viewModel = new ShopItemViewModel();
                viewModel.Id = x.Id;
                viewModel.Name = x.Name;
                viewModel.BattleId = x.BattleId;
                viewModel.Desc = x.Desc;
                viewModel.DisplayOrder = x.DisplayOrder;
                viewModel.PrefabName = x.PrefabName;
                viewModel.Ryo = x.Ryo;
                viewModel.ImageName = x.ImageName;
                // Purchased state comes only from the user's shop history: an item counts as
                // bought when any history entry equals its Id.
                viewModel.IsPurchased = ResultManager.Instance.MiviTraUser.UserShopHistoryList.Any(y => y == x.Id);
                return viewModel;
            }).ToArray();

            for (int i = 0; i < itemList.Length; i++)
            {
                var master = itemList[i];
                if (!master.IsPurchased)
                {
                    // Unbought card: it shows the name and price, and its button gets the lock
                    // popup, the not-enough-money popup or the buy dialog.
                    GameObject item = Instantiate(DefaultPrefab);
                    item.transform.SetParent(transform, false);
                    var caption = item.Child("Header/Caption").GetComponent<Text>();
                    caption.text = master.Name;
                    var ryo = item.Child("Footer/Ryo").GetComponent<Text>();
                    ryo.text = master.Ryo.ToString();

                    var bodyImage = item.Child("Body").GetComponentInChildren<Image>();
                    SetBodyImage(master.IsPurchased, bodyImage, master);

                    var shopItem = item.GetComponent<ShopItem>();
                    // Every card except the last gets a right arrow. With three stage items, index
                    // 0 shows only a right arrow, index 1 shows both, and index 2 shows only a
                    // left arrow.
                    if (i < itemList.Length - 1)
                    {
                        shopItem.RightArrow.SetActive(true);
                    }
                    // The left arrow is skipped only for the first KakoiSanStage card. On the
                    // other pages even the first card shows a left arrow.
                    if (!(Type == ShopItemType.KakoiSanStage && i == 0))
                    {
                        shopItem.LeftArrow.SetActive(true);
                    }

                    var itemButton = item.GetComponent<Button>();
                    // No card is passed here, so purchase handlers for unbought avatars skip the
                    // per-card stamp step. The rebuilt purchased card sets its own stamp from
                    // MyKakodama.
                    SetButtonFunction(master.IsPurchased, itemButton, master, bodyImage);
                    // This listener is added after SetButtonFunction, so on click the sound plays
                    // after the behaviour listener has run.
                    itemButton.onClick.AddListener(() =>
                    {
                        SoundManager.Instance.PlaySE("SE002");
                    });
                }
                else
                {
                    // Bought card: it shows no price, and a click changes the avatar, shows a
                    // reminder or opens the info window.
                    GameObject item = Instantiate(PurchasedPrefab);
                    item.transform.SetParent(transform, false);
                    var caption = item.Child("Header/Caption").GetComponent<Text>();
                    caption.text = master.Name;

                    var bodyImage = item.Child("Body").GetComponentInChildren<Image>();
                    SetBodyImage(master.IsPurchased, bodyImage, master);

                    //上段で購入したかこだま柄をスプライトの上に展開
                    switch (Type)
                    {
                        case ShopItemType.Avatar:
                            // The stamp marks the card whose BattleId equals the user's current
                            // MyKakodama. Every other bought avatar card gets UpdateStamp(false).
                            int myKakodama = ResultManager.Instance.MiviTraUser.UserInformation.MyKakodama;
                            var purchasedAvatarItem = item.GetComponent<IPurchasedAvatarItem>();
                            purchasedAvatarItem.UpdateStamp(myKakodama == master.BattleId);
                            break;
                        default:
                            // Only stage and information pages animate, and only on the card whose
                            // Id matches the one just bought.
                            if (_buyHistory != null && _buyHistory == master.Id)
                            {
                                var shopItem = item.GetComponent<ShopItem>();
                                shopItem.PurchasedAnimatoin();
                            }
                            break;
                    }

                    var shopPurchasedItem = item.GetComponent<ShopItem>();
                    if (i < itemList.Length - 1)
                    {
                        shopPurchasedItem.RightArrow.SetActive(true);
                    }
                    if (!(Type == ShopItemType.KakoiSanStage && i == 0))
                    {
                        shopPurchasedItem.LeftArrow.SetActive(true);
                    }

                    var itemButton = item.GetComponent<Button>();
                    // Passing the card itself lets the avatar handler set this card's stamp
                    // directly after clearing the others.
                    SetButtonFunction(master.IsPurchased, itemButton, master, bodyImage, item);
                    itemButton.onClick.AddListener(() =>
                    {
                        SoundManager.Instance.PlaySE("SE002");
                    });
                }
            }
        }

        /// <summary>
        /// The image source depends only on Type: avatar images come from one sprite sheet by
        /// sprite name, and stage and information images come from single sprites in the character
        /// folder. Locked avatars are dimmed in SetButtonFunction, not here.
        /// </summary>
        void SetBodyImage(bool isPurchased, Image image, ShopItemViewModel master)
        {
            if (isPurchased)
            {
                switch (Type)
                {
                    case ShopItemType.Avatar:
                        image.sprite = GetSprite("Images/Textures/ImgTex4Set", master.ImageName);
                        break;
                    case ShopItemType.KakoiSanStage:
                    case ShopItemType.KakoiSanInfomation:
                        // Resources.Load returns null for a missing path, and the as cast also
                        // yields null when the asset is not a Sprite.
                        image.sprite = Resources.Load(string.Format("images/Character/{0}", master.ImageName), typeof(Sprite)) as Sprite;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                switch (Type)
                {
                    case ShopItemType.Avatar:
                        image.sprite = GetSprite("Images/Textures/ImgTex4Set", master.ImageName);
                        break;
                    case ShopItemType.KakoiSanStage:
                    case ShopItemType.KakoiSanInfomation:
                        image.sprite = Resources.Load(string.Format("images/Character/{0}", master.ImageName), typeof(Sprite)) as Sprite;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

        }

        /// <summary>
        /// ボタンの機能を決める
        /// </summary>
        /// <param name="isPurchased"></param>
        /// <param name="button"></param>
        /// <param name="master"></param>
        void SetButtonFunction(bool isPurchased, Button button, ShopItemViewModel master, Image image = null, GameObject item = null)
        {
            // A purchased card gets one behaviour listener. An unpurchased card gets exactly one
            // of the lock popup, the no-money popup or the buy dialog, because each check returns
            // or branches before the next listener can be added.
            if (isPurchased)
            {
                switch (Type)
                {
                    // Reselecting an owned avatar costs nothing. It shows a confirmation, records
                    // the choice, and then moves the stamp to this card.
                    case ShopItemType.Avatar:
                        button.onClick.AddListener(() =>
                        {
                            var popup = Dialog.DoModal(string.Empty, string.Format("「{0}柄」\nに変更したぜ", master.Name), Dialog.Mode.Popup);
                            if (popup != null)
                            {
                                // The popup may be null, so the OK subscription is made only when
                                // it exists. AddTo ties the subscription's lifetime to the popup.
                                popup.OnOkAsObservable()
                                    .Subscribe(_ =>
                                    {
                                        popup.Dispose();
                                    })
                                    .AddTo(popup);
                            }
                            ResultManager.Instance.MiviTraUser.SelectAvatar(master.Id, master.BattleId);

                            // The search starts from the parent, so stamps are cleared on cards in
                            // sibling containers as well, not only on this page.
                            var avatarItems = transform.parent.GetComponentsInChildren<IPurchasedAvatarItem>();
                            foreach (var avatarItem in avatarItems)
                            {
                                avatarItem.UpdateStamp(false);
                            }

                            if (item != null)
                            {
                                item.GetComponent<IPurchasedAvatarItem>().UpdateStamp(true);
                            }
                        });
                        break;
                    // An owned stage item only shows a reminder that the opponent can already be
                    // played.
                    case ShopItemType.KakoiSanStage:
                        button.onClick.AddListener(() =>
                        {
                            var popup = Dialog.DoModal(string.Empty, string.Format("{0}\nとはもう勝負できるぜ？\n遊戯場に行ってみな", master.Name), Dialog.Mode.Popup);
                            if (popup != null)
                            {
                                popup.OnOkAsObservable()
                                    .Subscribe(_ =>
                                    {
                                        popup.Dispose();
                                    })
                                    .AddTo(popup);
                            }
                        });
                        break;
                    // Opens the detail window for the opponent given by BattleId, showing its
                    // name, description and a live character model.
                    case ShopItemType.KakoiSanInfomation:
                        button.onClick.AddListener(() =>
                        {
                            // Every click replaces the character under KakoiMask and the
                            // listener on attackButton, which uses the new _animator.
                            InfoWindowPanel.SetActive(true);
                            // The opponent is looked up by the item's BattleId, not by its Id.
                            var kakoiSanMaster = ResultManager.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(master.BattleId);
                            var title = InfoWindowPanel.Child("Window/Header/Caption").GetComponent<Text>();
                            title.text = kakoiSanMaster.Name;
                            var kakoiMask = InfoWindowPanel.Child("Window/Body/KakoiSanBase/KakoiMask");
                            var attackButton = InfoWindowPanel.Child("Window/Body/KakoiSanBase/Button").GetComponent<Button>();
                            foreach (var shown in kakoiMask.Children())
                            {
                                Destroy(shown);
                            }
                            // Each stored lambda reads the same _animator field. Without this
                            // call, repeated opens would cross-fade the current character once for
                            // every earlier click.
                            attackButton.onClick.RemoveAllListeners();
                            // PrefabName is a Resources path. The as cast expects a GameObject
                            // prefab, and GetComponent below expects that prefab to carry an
                            // Animator.
                            var kakoiSan = Resources.Load(master.PrefabName);
                            var character = Instantiate(kakoiSan) as GameObject;
                            character.transform.SetParent(kakoiMask.transform, false);
                            _animator = character.GetComponent<Animator>();

                            attackButton.onClick.AddListener(() =>
                            {
                                // A duration of zero switches to the Damage state with no blend
                                // time.
                                _animator.CrossFade("Damage", 0);
                            });

                            var descriptionText = InfoWindowPanel.Child("Window/Footer/Description").GetComponent<Text>();
                            descriptionText.text = kakoiSanMaster.Description;
                        });
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                switch (Type)
                {
                    // An unbought avatar whose opponent type is not Week stays locked until the
                    // clear mission of the battle's last stage is completed. Week opponents skip
                    // this check.
                    case ShopItemType.Avatar:
                        //購入していないアバターの最終ステージをクリアしていない場合はグレーアウトしてボタンを押すとダイアログ表示
                        KakoiSanMaster battleData;
                        battleData = ResultManager.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(master.BattleId);
                        UserMissonHistory[] userMissionHistory;
                        MissionMaster[] missionMasterList;
                        if (battleData.Type != KakoiSanType.Week)
                        {
                            // Max throws on an empty sequence, so every non-Week battle needs at
                            // least one stage master. For example, stages 1 to 5 give a maxStageId
                            // of 5.
                            var maxStageId = ResultManager.Instance.MiviTraContext.StageMasterCacheRepository.FindByBattleId(master.BattleId)
                                .Max(x => x.StageId);
                            // Any history entry for the final stage passes this first check. The
                            // clear mission itself is tested further down.
                            userMissionHistory = ResultManager.Instance.MiviTraUser.UserMissonHistoryList
                                .Where(x => x.BattleId == master.BattleId && x.StageId == maxStageId).ToArray();
                            //クリアしていれば何もしない
                            if (!userMissionHistory.Any())
                            {
                                if (image != null)
                                {
                                    // Multiplies the sprite's colour channels by 0.4 to give the
                                    // card a dimmed, locked look.
                                    image.color = new Color(0.4f, 0.4f, 0.4f);
                                }

                                button.onClick.AddListener(() =>
                                {
                                    var popup = Dialog.DoModal(string.Empty, string.Format("{0}を\nクリアすると\n買えるようになるぜぃ", master.Name), Dialog.Mode.Popup);
                                    if (popup != null)
                                    {
                                        popup.OnOkAsObservable()
                                        .Subscribe(_ =>
                                        {
                                            popup.Dispose();
                                        })
                                        .AddTo(popup);
                                    }
                                });
                                // Returning here leaves the lock popup as the only behaviour, so
                                // no buy dialog is attached.
                                return;
                            }

                            missionMasterList = ResultManager.Instance.MiviTraContext.MissionMasterCacheRepository.FindById(master.BattleId, maxStageId);
                            // First throws InvalidOperationException when the final stage has no
                            // mission of type IsClear, so the master data must define one.
                            var isClearMission = missionMasterList.First(x => x.Type == MissionType.IsClear);
                            // The avatar stays locked unless a history entry has that mission's
                            // Serial with IsClear set. For example, if the clear mission is serial
                            // 1 and only serial 2 was cleared, the avatar remains locked.
                            if (!userMissionHistory.Any(x => x.Serial == isClearMission.Serial && x.IsClear))
                            {
                                if (image != null)
                                {
                                    image.color = new Color(0.4f, 0.4f, 0.4f);
                                }

                                button.onClick.AddListener(() =>
                                {
                                    var popup = Dialog.DoModal(string.Empty, string.Format("{0}を\nクリアすると\n買えるようになるぜぃ", master.Name), Dialog.Mode.Popup);
                                    if (popup != null)
                                    {
                                        popup.OnOkAsObservable()
                                        .Subscribe(_ =>
                                        {
                                            popup.Dispose();
                                        })
                                        .AddTo(popup);
                                    }
                                });
                                return;
                            }
                        }

                        // When money is short, IsMoneyInHand attaches the no-money popup itself,
                        // so only the buy listener is added here.
                        if (IsMoneyInHand(button, master))
                        {
                            button.onClick.AddListener(() =>
                            {
                                var dialog = Dialog.DoModal(string.Empty, string.Format("「{0}柄」\nを買うには \n{1} 両必要だぜ\n買ってくかい？", master.Name, master.Ryo), Dialog.Mode.YesNo);
                                dialog.OnNoAsObservable()
                                    .Subscribe(_ =>
                                    {
                                        dialog.Dispose();
                                    })
                                    .AddTo(dialog);
                                // On Yes the steps run in this order: record the purchase, select
                                // the new avatar, clear every stamp, rebuild the page, close the
                                // dialog, then show the follow-up popup.
                                dialog.OnYesAsObservable()
                                    .Subscribe(__ =>
                                    {
                                        ResultManager.Instance.MiviTraUser.BuyShopItem(Type, master.Id, master.BattleId, (int)master.Ryo, null);
                                        ResultManager.Instance.MiviTraUser.SelectAvatar(master.Id, master.BattleId);

                                        var avatarItems = transform.parent.GetComponentsInChildren<IPurchasedAvatarItem>();
                                        foreach (var avatarItem in avatarItems)
                                        {
                                            avatarItem.UpdateStamp(false);
                                        }

                                        // On this path item is always null, because Build passes
                                        // no card for unbought items, so this step has no effect
                                        // here.
                                        if (item != null)
                                        {
                                            item.GetComponent<IPurchasedAvatarItem>().UpdateStamp(true);
                                        }

                                        // ReBuild destroys this card, but Unity's Destroy waits
                                        // until the frame ends, so the rest of this handler still
                                        // runs.
                                        ReBuild();
                                        dialog.Dispose();
                                        tenchoBot.Talk(TenchoBot.Serif.Thinks);
                                        var popup = Dialog.DoModal(string.Empty, string.Format("「{0}柄」だな\nきせかえは万屋で\nいつでも変更できるぜ", master.Name), Dialog.Mode.Popup);
                                        if (popup != null)
                                        {
                                            popup.OnOkAsObservable()
                                            .Subscribe(_ =>
                                            {
                                                popup.Dispose();
                                            })
                                            .AddTo(popup);
                                        }
                                    })
                                    .AddTo(dialog);
                            });
                        }
                        break;
                    case ShopItemType.KakoiSanStage:
                        if (IsMoneyInHand(button, master))
                        {
                            button.onClick.AddListener(() =>
                            {
                                var dialog = Dialog.DoModal(string.Empty, string.Format("{0}\nと勝負するには\n{1} 両必要だぜ\n買ってくかい？", master.Name, master.Ryo), Dialog.Mode.YesNo);
                                dialog.OnNoAsObservable()
                                    .Subscribe(_ =>
                                    {
                                        dialog.Dispose();
                                    })
                                    .AddTo(dialog);
                                dialog.OnYesAsObservable()
                                    .Subscribe(__ =>
                                    {
                                        // Set before ReBuild so that Build can find the bought
                                        // card and play its purchase animation.
                                        _buyHistory = master.Id;
                                        tenchoBot.Talk(TenchoBot.Serif.Thinks);
                                        ResultManager.Instance.MiviTraUser.BuyShopItem(Type, master.Id, master.BattleId, (int)master.Ryo, null);
                                        ReBuild();
                                        dialog.Dispose();
                                    })
                                    .AddTo(dialog);
                            });
                        }
                        break;
                    case ShopItemType.KakoiSanInfomation:
                        if (IsMoneyInHand(button, master))
                        {
                            button.onClick.AddListener(() =>
                            {
                                var dialog = Dialog.DoModal(string.Empty, string.Format("{0}\nの情報は\n {1} 両だぜ\n買ってくかい？", master.Name, master.Ryo), Dialog.Mode.YesNo);
                                dialog.OnNoAsObservable()
                                    .Subscribe(_ =>
                                    {
                                        dialog.Dispose();
                                    })
                                    .AddTo(dialog);
                                dialog.OnYesAsObservable()
                                    .Subscribe(__ =>
                                    {
                                        _buyHistory = master.Id;
                                        tenchoBot.Talk(TenchoBot.Serif.Thinks);
                                        ResultManager.Instance.MiviTraUser.BuyShopItem(Type, master.Id, master.BattleId, (int)master.Ryo, null);
                                        ReBuild();
                                        dialog.Dispose();
                                    })
                                    .AddTo(dialog);
                            });
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Returns true when the user's Ryo is at least the price. For example, 100 owned against a
        /// price of 150 returns false, while exactly 150 returns true. On false it also attaches
        /// the not-enough-money listener, so callers must not add a buy listener in that case.
        /// </summary>
        bool IsMoneyInHand(Button button, ShopItemViewModel master)
        {
            if (ResultManager.Instance.MiviTraUser.UserInformation.Ryo < master.Ryo)
            {
                button.onClick.AddListener(() =>
                {
                    tenchoBot.Talk(TenchoBot.Serif.NoMoney);
                    var popup = Dialog.DoModal(string.Empty, "こいつを買うには\n両が足りないみてぇだな", Dialog.Mode.Popup);
                    if (popup != null)
                    {
                        popup.OnOkAsObservable()
                        .Subscribe(_ =>
                        {
                            popup.Dispose();
                        })
                        .AddTo(popup);
                    }
                });
                return false;
            }
            return true;
        }
    }
}
