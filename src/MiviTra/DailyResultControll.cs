/*
 * Runs the daily-battle result screen. Start works out the gold earned from the current daily
 * result and builds a chain of paused tweens: combo reward, beat reward, ring-out reward, then the
 * fight-money count-up. Animator callbacks start and advance that chain while _status records the
 * phase, and OnButton reads it to skip or advance the presentation. When the count-up ends,
 * BonusWindow may offer a rewarded video ad. A finished ad credits _bonus and plays an extra step
 * that counts Amount up to the new Ryo, and every path then reaches the "UIResultDailyStep3"
 * animation.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;

namespace MiviTra
{
    public class DailyResultControll : MonoBehaviour
    {
        /// <summary>
        /// Phases of the presentation; _status starts at Step1Playing because that is the enum's
        /// first (zero) member and nothing assigns it earlier.
        /// </summary>
        public enum DailyResultAnimationStatus
        {
            Step1Playing,
            Step2Playing,
            NewRecord,
            Calculating,
            CalculatingEx,
            Step3Playing,
            BonusWindow,
            AnimationEnd,
            SceneChangerWaiting
        }
        public Text BlockNum;
        public Text BlockReward;
        public Text BlockRewards;

        public Text Combo;
        public Text ComboBonus;
        public Text Reward1;
        public Text Reward2;
        public Text Reward3;

        public Text BeatNum;
        public Text BeatReward;
        public Text BeatRewards;

        public Text KakoOutNum;
        public Text KakoOutReward;
        public Text KakoOutRewards;

        public Text FightMoneyText;

        private int _fightMoney;

        /// <summary>
        /// The setter also writes FightMoneyText, so the DOTween count-up in Start updates the
        /// label on every step.
        /// </summary>
        public int FightMoney
        {
            get { return _fightMoney; }
            set
            {
                _fightMoney = value;
                FightMoneyText.text = _fightMoney.ToString();
            }
        }

        private long _amount;

        /// <summary>
        /// Like FightMoney, the setter refreshes AmountText; AnimStepExEndCallBack tweens this
        /// value to show the credited bonus.
        /// </summary>
        public long Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                AmountText.text = _amount.ToString();
            }
        }

        public Text AmountText;

        private Tweener _starTweener;

        [SerializeField]
        private SceneChanger SceneChanger;

        [SerializeField]
        private Animator UIDailyResultAnimator;

        [SerializeField]
        private Animator NewRecord;

        [SerializeField]
        private Text ExtraRecord;

        [SerializeField]
        private Image ExCover;

        private bool _isNewRecord;

        /// <summary>
        /// Written by the animator callbacks and by OnButton, which reads it to decide what a press
        /// does.
        /// </summary>
        private DailyResultAnimationStatus _status;


        private DailyResult _result;
        private int _getGold;
        /// <summary>
        /// Ad bonus offered in BonusWindow; it is reset to 0 whenever the ad is declined,
        /// unavailable, skipped or failed, and AnimStep3StartCallback hides ExCover only while it
        /// is still positive.
        /// </summary>
        private int _bonus;

        public void Awake()
        {

        }

        private void Start()
        {
            _result = SingletonMonoBehaviour<ResultManager>.Instance.CurrentDailyResult;


            BlockNum.text = _result.BlockNum.ToString();
            BlockReward.text = MiviTraConst.Money.Daily.ToString();
            // For example, 12 blocks with a Daily rate of 10 gives a blockPoint of 120.
            var blockPoint = _result.BlockNum*MiviTraConst.Money.Daily;

            Combo.text = _result.MaxCombo.ToString();
            var bonus = MiviTraUtil.MoneyBonus(_result.MaxCombo);
            // The cast truncates the scaled value: with a blockPoint of 120 and a bonus of 1.5
            // this gives 180; only comboPoint, not blockPoint itself, goes into _getGold.
            var comboPoint = (int)(blockPoint*bonus);

            BeatNum.text = _result.BeatNum.ToString();
            BeatReward.text = MiviTraConst.Money.OneBeetKakoiSan.ToString();
            var beatPoint = _result.BeatNum*MiviTraConst.Money.OneBeetKakoiSan;

            KakoOutNum.text = _result.KakoOutNum.ToString();
            KakoOutReward.text = MiviTraConst.Money.OneRingOut.ToString();
            var kakoOutPoint = _result.KakoOutNum*MiviTraConst.Money.OneRingOut;

            // The total is clamped so a negative sum is shown and tweened as 0.
            _getGold = comboPoint + beatPoint + kakoOutPoint;
            if (_getGold < 0)
            {
                _getGold = 0;
            }

            // The tweens are built last-to-first so each OnComplete can capture the next one; all
            // are paused and not auto-killed, so they run Reward3, BeatRewards, KakoOutRewards,
            // FightMoney, then BonusWindow once the head is played.
            var fightMoneyTween = DOTween.To(() => FightMoney, n => FightMoney = n, _getGold, 1f)
                .SetEase(Ease.Linear)
                .SetAutoKill(false)
                .OnComplete(BonusWindow)
                .Pause();


            var kakoOutRewardTween = KakoOutRewards.DOText(kakoOutPoint.ToString(), 1f, true, ScrambleMode.Numerals)
                .SetEase(Ease.Linear)
                .SetAutoKill(false)
                .OnComplete(() =>
                {
                    fightMoneyTween.Play();
                })
                .Pause();

            var beatRewardTween = BeatRewards.DOText(beatPoint.ToString(), 1f, true, ScrambleMode.Numerals)
                .SetEase(Ease.Linear)
                .SetAutoKill(false)
                .OnComplete(() =>
                {
                    kakoOutRewardTween.Play();
                })
                .Pause();

            // Head of the chain; AnimStep2EndCallback or AnimNewRecordEndCallBack plays it.
            _starTweener = Reward3.DOText(comboPoint.ToString(), 1f, true, ScrambleMode.Numerals)
                .SetEase(Ease.Linear)
                .SetAutoKill(false)
                .OnComplete(() =>
                {
                    beatRewardTween.Play();
                })
                .Pause();


            // The returned flag decides in AnimStep2EndCallback whether the new-record animation
            // plays before the chain starts.
            _isNewRecord = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SaveDailyHiScore(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId, _result.Gold);

            // 結果を記録する。
            SingletonMonoBehaviour<AchievementManager>.Instance.DailyBeatNum(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId);
            // Shows the Ryo the user holds before any ad bonus; AnimStepExEndCallBack later counts
            // it up.
            Amount = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.Ryo;


            // シーンチェンジアニメーション待ち設定
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // Checked every frame; AddTo(gameObject) ends the subscription when this
                    // object is destroyed.
                    if (SceneChanger.ChangeFlag)
                        GoToSelect();
                })
                .AddTo(gameObject);

            SingletonMonoBehaviour<GameManager>.Instance.SelecMode = GameManager.SelecSceneMode.SelectDaily;
        }

        public void OnButton()
        {
            // Only Step1Playing, Calculating, CalculatingEx and AnimationEnd react; presses in the
            // other phases are ignored.
            switch (_status)
            {
                case DailyResultAnimationStatus.Step1Playing:
                    UIDailyResultAnimator.CrossFade("UIResultDailyStep2", 0);
                    break;
                case DailyResultAnimationStatus.Step2Playing:
                    break;
                case DailyResultAnimationStatus.NewRecord:
                    break;
                case DailyResultAnimationStatus.Calculating:
                    // Completes every active tween before killing it, so the final values appear
                    // at once and their OnComplete callbacks run.
                    DOTween.KillAll(true);
                    break;
                case DailyResultAnimationStatus.BonusWindow:
                    break;
                case DailyResultAnimationStatus.CalculatingEx:
                    DOTween.KillAll(true);
                    break;
                case DailyResultAnimationStatus.Step3Playing:
                    break;
                case DailyResultAnimationStatus.AnimationEnd:
                    SceneChanger.SceneChangeStart();
                    // Moving to SceneChangerWaiting makes further presses do nothing while the
                    // transition runs.
                    _status = DailyResultAnimationStatus.SceneChangerWaiting;
                    break;
                case DailyResultAnimationStatus.SceneChangerWaiting:

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void AnimStep2StartCallback()
        {
            _status = DailyResultAnimationStatus.Step2Playing;
        }

        public void AnimStep2EndCallback()
        {
            // On a new record the NewRecord animation plays first, and its end callback starts the
            // reward chain instead.
            if (_isNewRecord)
            {
                NewRecord.Play("UIResultNewRecord");
                NewRecord.enabled = true;
                _status = DailyResultAnimationStatus.NewRecord;
            }
            else
            {
                _starTweener.Play();
                _status = DailyResultAnimationStatus.Calculating;
            }
        }

        public void AnimNewRecordEndCallBack()
        {
            _starTweener.Play();

            _status = DailyResultAnimationStatus.Calculating;
        }

        /// <summary>
        /// The tween goes from the displayed Amount to the user's current Ryo, which CalculationRyo
        /// raised, and then plays Step3.
        /// </summary>
        public void AnimStepExEndCallBack()
        {
            // アニメーション開始
            _status = DailyResultAnimationStatus.CalculatingEx;

            var tween = DOTween.To(() => Amount, n => Amount = n, SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.Ryo, 1f)
                .SetEase(Ease.Linear)
                .SetAutoKill(false)
                .OnComplete(
                    CalculatingExEndCallBack
                )
                .Pause();
            tween.Play();
        }

        public void CalculatingExEndCallBack()
        {
            UIDailyResultAnimator.Play("UIResultDailyStep3");
        }

        public void AnimStep3StartCallback()
        {
            // ExCover is hidden only when an ad bonus was actually kept.
            if (_bonus > 0)
            {
                ExCover.enabled = false;
            }

            // ここから演出開始
            _status = DailyResultAnimationStatus.Step3Playing;
        }

        public void AnimStep3EndCallback()
        {
            _status = DailyResultAnimationStatus.AnimationEnd;
        }


        public void GoToSelect()
        {
            SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Select);
        }

        public void GoToShop()
        {
            SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Shop);
        }

        private void BonusWindow()
        {
            // With no ad ready, no offer is made and the screen goes straight to Step3.
            if (!Advertisement.IsReady())
            {
                Debug.Log("準備NG");
                UIDailyResultAnimator.Play("UIResultDailyStep3");
                return;
            }

            UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
            // Range(0, 10) yields 0 to 9, so r < 5 offers the bonus in 5 of 10 cases.
            int r = UnityEngine.Random.Range(0, 10);

            if (r < 5)
            {
                _status = DailyResultAnimationStatus.BonusWindow;
                // At this point FightMoney equals _getGold, because this runs when the count-up
                // completes.
                _bonus = MiviTraUtil.AdvertisementBonus(FightMoney);

                var dialog = Dialog.DoModal(string.Empty, string.Format("お疲れぃ！好機到来だ\n動画広告で{0}両\nさらに獲得できるぜ\n見ていくかい？", _bonus), Dialog.Mode.YesNo);
                // No clears the bonus and continues to Step3, and Yes goes on to the ad; AddTo
                // ties both subscriptions to the dialog's lifetime.
                dialog.OnNoAsObservable().Subscribe(_ =>
                {
                    _bonus = 0;
                    UIDailyResultAnimator.Play("UIResultDailyStep3");
                    dialog.Dispose();
                }).AddTo(dialog);
                dialog.OnYesAsObservable().Subscribe(_ =>
                {
                    BeforeAdvertisement();
                    dialog.Dispose();
                }).AddTo(dialog);
            }
            else
            {
                UIDailyResultAnimator.Play("UIResultDailyStep3");
            }
        }

        private void BeforeAdvertisement()
        {
            // Readiness is checked again when the ad is about to be shown; if it is not ready, the
            // bonus is dropped.
            if (Advertisement.IsReady())
            {
                Debug.Log("準備ok");

                // HandleShowResult receives the outcome of the ad shown here.
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(null, options);
            }
            else
            {
                Debug.Log("準備NG");
                _bonus = 0;

                UIDailyResultAnimator.Play("UIResultDailyStep3");
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            // Only Finished credits the bonus and reaches the dialog below; every other result
            // clears _bonus, plays Step3 and returns.
            switch (result)
            {
                case ShowResult.Finished:
                    {
                        // Calculate gold.
                        SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.CalculationRyo(_bonus);
                    }
                    break;
                case ShowResult.Skipped:
                    Debug.Log("ShowResult.Skipped");
                    _bonus = 0;

                    UIDailyResultAnimator.Play("UIResultDailyStep3");

                    return;
                case ShowResult.Failed:
                    Debug.Log("ShowResult.Failed");
                    _bonus = 0;

                    UIDailyResultAnimator.Play("UIResultDailyStep3");

                    return;
                default:
                    {
                        Debug.Log("default");
                        _bonus = 0;

                        UIDailyResultAnimator.Play("UIResultDailyStep3");

                        return;
                    }
            }


            // Pressing OK writes the bonus to ExtraRecord and plays StepEx, whose end callback
            // AnimStepExEndCallBack counts Amount up; a null dialog leaves this path with nothing
            // further to run.
            var okOnlyDialog = Dialog.DoModal(string.Empty, string.Format("おめでとさん！\n追加報酬で{0}両\n獲得したぜ",_bonus),
                Dialog.Mode.OkOnly);
            // ゲームがポーズ中だったらDialog.DoModal()はnullになって返ってくる
            if (okOnlyDialog != null)
            {
                // Dialogのイベントを購読して欲しい場合は戻り値のDialogのOnOkAsObservableなどで受け取る
                okOnlyDialog.OnOkAsObservable().Subscribe(_ =>
                {
                    okOnlyDialog.Dispose();
                    ExtraRecord.text = _bonus.ToString();
                    UIDailyResultAnimator.Play("UIResultDailyStepEx");
                }).AddTo(okOnlyDialog);
            }
        }

        /// <summary>
        /// Builds a message from the battle name looked up by CurrentBattleId, the beat count and
        /// _getGold, adds download lines, URL-escapes it and opens a share URL.
        /// </summary>
        public void LineBotton()
        {
            var content =
                string.Format(
                    "【{0}のあらかせぎ】{1}撃で{2}両を荒稼ぎ！",
                    SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId).Name, _result.BeatNum, _getGold) + "\n[Android]https://goo.gl/UQ1TQp\n[iOS]https://goo.gl/dBPCiC\n";
          Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(content));
        }
        /// <summary>
        /// Same message with hashtags added, opened through a tweet intent URL.
        /// </summary>
        public void TwitterBotton()
        {
            var content =
                string.Format(
                    "【{0}のあらかせぎ】{1}撃で{2}両を荒稼ぎ！ #かこだま #kakodama ",
                    SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId).Name, _result.BeatNum, _getGold) + "\n[Android]https://goo.gl/UQ1TQp\n[iOS]https://goo.gl/dBPCiC\n";
            Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(content));
        }
    }
}
