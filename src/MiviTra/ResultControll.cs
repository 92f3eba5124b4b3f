/*
 * Runs the mission result screen. It reads the finished run from ResultManager, merges its mission
 * clears into the saved history and registers the next stage. It then steps the player through an
 * Animator sequence whose progress is kept in _status, which both the public step callbacks and
 * OnButton change. After step 3, a chain of paused tweens counts up the money figures one after
 * another. The last link, CalculatinEnd, either opens notice dialogs or moves on to step 4. When
 * SceneChanger raises its flag, control passes to the select scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace MiviTra
{
	public class ResultControll : MonoBehaviour
	{
		public Text TotalMoney;
		public Text FightMoneyText;

		private int _fightMoney;

		public Text BattleNum;
		public Text TurnNum;
		public Text Time1;
		public Text Time2;
		public Text Combo1;
		public Text Combo2;
		public Text OneFightMoney;

		public GameObject Mission1;
		public Animator Mission1Animator;
		public Image Mission1Image;
		public Text Mission1Text;
		
		public GameObject Mission2;
		public Animator Mission2Animator;
		public Image Mission2Image;
		public Text Mission2Text;
		
		public GameObject Mission3;
		public Animator Mission3Animator;
		public Image Mission3Image;
		public Text Mission3Text;

		public GameObject Canvas;
		public GameObject MissionClearPanel;

		/// <summary>
		/// Starts as Step1Playing, the enum's first member, since nothing sets it before the first
		/// callback; the UiResultAnim callbacks set the Step*Playing and AnimationEnd values, and
		/// OnButton, CalculatinEnd and the step 2 and 3 end callbacks set the rest.
		/// </summary>
		private ResultAnimationStatus _status;
		[SerializeField]
		private SceneChanger SceneChanger;
		[SerializeField]
		private Animator ResultAnimator;
		
		public enum ResultAnimationStatus
		{
			Step1Playing,
			Step2Playing,
			MissionClear,
			Step3Playing,
			Calculating,
			InfoWindowViewing,
			Step4Playing,
			AnimationEnd,
			SceneChangerWaiting,
		}

		private MissionModeResult _modeResult;
		private MissionViewModel[] _userMissonViewModels;
		private MiviTraUser.NextStage _nextStage;
		/// <summary>
		/// Head of the counting chain, kept so that both OnButton and the step 3 end callback can
		/// start it.
		/// </summary>
		private Tweener _starTweener;
		
		/// <summary>
		/// The setter writes the value into FightMoneyText, so the DOTween.To in Start animates the
		/// label just by assigning this property.
		/// </summary>
		public int FightMoney
		{
			get { return _fightMoney;}
			set
			{
				_fightMoney = value;
				FightMoneyText.text = _fightMoney.ToString();
			}
		}

		/// <summary>
		/// All three clear stamps start hidden; only MissionInit and MissionUpdate enable them
		/// again.
		/// </summary>
		void Awake()
		{
			Mission1Image.enabled = false;
			Mission2Image.enabled = false;
			Mission3Image.enabled = false;
		}

		void Start () 
		{	
			TotalMoney.text = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.Ryo.ToString();
			
			_modeResult = SingletonMonoBehaviour<ResultManager>.Instance.CurrentMissionModeResult;
			
			BattleNum.text = _modeResult.BattleId.ToString();
			TurnNum.text = _modeResult.StageId.ToString();
			var timeLeft = _modeResult.TimeLeft;

			// Final link: counts FightMoney linearly from its current value (0 on a fresh screen)
			// to Gold in one second, so with Gold 1200 the label reads about 600 halfway; on
			// completion it calls CalculatinEnd.
			var fightMoneyTween = DOTween.To(() => FightMoney, n => FightMoney = n, _modeResult.Gold, 1)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.OnComplete(CalculatinEnd)
				.Pause();
			
			// The links are built from last to first so that each OnComplete can refer to the next
			// one. Each DOText types its string over one second while scrambling in random digits.
			var time2Tween = Time2.DOText(MiviTraUtil.TimeBonus(timeLeft).ToString(), 1, true, ScrambleMode.Numerals)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.OnComplete(() => fightMoneyTween.Play())
				.Pause();
			
			// Time1 and Combo1 have no OnComplete; they run alongside Time2 and Combo2, which have
			// the same length and carry the chain forward.
			var time1Tween = Time1.DOText(timeLeft.ToString(), 1, true, ScrambleMode.Numerals)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.Pause();
			
			var combo2Tween = Combo2.DOText(MiviTraUtil.MoneyBonus(_modeResult.MaxCombo).ToString(), 1, true, ScrambleMode.Numerals)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.OnComplete(() =>
				{
					time1Tween.Play();	
					time2Tween.Play();
				})
				.Pause();
			
			var combo1Tween = Combo1.DOText(_modeResult.MaxCombo.ToString(), 1, true, ScrambleMode.Numerals)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.Pause();
			
			// Shows KakoiSanLife times MiviTraConst.Money.Mission, so a life of 3 shows three
			// times that constant, then starts both combo tweens; every tween stays paused until
			// played.
			_starTweener = OneFightMoney.DOText((_modeResult.KakoiSanLife*MiviTraConst.Money.Mission).ToString(), 1, true, ScrambleMode.Numerals)
				.SetEase(Ease.Linear)
				.OnComplete(() =>
				{
					combo1Tween.Play();	
					combo2Tween.Play();
				})
				.SetAutoKill(false)
				.Pause();
			
			MissionInit();
			
			var userMission = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserMissonHistoryList
				.Where(x => x.BattleId == SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId && x.StageId == SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId).ToList();

			if (userMission.Any() == false)
			{
				SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserMissonHistoryList.AddRange(_modeResult.Mission);			
			}
			else
			{
				// A saved clear is only ever raised from false to true, never undone, and a run
				// mission whose Serial has no saved row is not added.
				foreach (var mission in _modeResult.Mission)
				{
					UserMissonHistory history = userMission.FirstOrDefault(x => x.Serial == mission.Serial);
					if (history != null && 
					    (history.IsClear == false && mission.IsClear))
					{
						history.IsClear = mission.IsClear;
					}
				}
			}
			
			// Saving, the achievement check and SetUp run after the merge so they see the new
			// clears. AddNextStage comes last, and its status picks the select page.
			SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SaveUserMissonHistory();

			SingletonMonoBehaviour<AchievementManager>.Instance.MissionAllClear(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId);
			
			SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SetUp();
			
			// 次回用ユーザーデータを登録しておく。
			_nextStage = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.AddNextStage(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId,SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId);

			// NewBattle opens the opponent list; None and NewStage open the stage list; any other
			// status throws.
			switch (_nextStage.Status)
			{
				case MiviTraUser.NextStageStatus.None:
					SingletonMonoBehaviour<GameManager>.Instance.SelecMode = GameManager.SelecSceneMode.SelectStage;
					break;
				case MiviTraUser.NextStageStatus.NewStage:
					SingletonMonoBehaviour<GameManager>.Instance.SelecMode = GameManager.SelecSceneMode.SelectStage;
					break;
				case MiviTraUser.NextStageStatus.NewBattle:
					SingletonMonoBehaviour<GameManager>.Instance.SelecMode = GameManager.SelecSceneMode.SelectKakoiSan;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// Polled every frame until this component is destroyed (AddTo).
			this.UpdateAsObservable()
				.Subscribe(_ =>
				{ 
					if (SceneChanger.ChangeFlag)
					{
						GoToSelect();
					}
				})
				.AddTo(this);
		}

		public void OnButton()
		{
			Debug.Log(_status);
			// Depending on _status, a press is ignored or skips ahead, and only AnimationEnd
			// starts the scene change.
			switch (_status)
			{
				case ResultAnimationStatus.Step1Playing:
					//Enterを押したらレベル表を出すように。
					ResultAnimator.CrossFade("UIResultMissionStep2", 0f);	
					return;
				case ResultAnimationStatus.Step2Playing:
					//ステップ2再生中にはEnterが聞かないように
					return;
				case ResultAnimationStatus.MissionClear:
					//ミッションクリア中もEnterが効かないように
					return;
				// Restarts the current state at 80% of its normalized time and starts the counting
				// chain right away, instead of waiting for the step 3 end callback.
				case ResultAnimationStatus.Step3Playing:
					//Enterを押したら動きを飛ばして完全表示にしたい。
					AnimatorStateInfo state = ResultAnimator.GetCurrentAnimatorStateInfo (0);
					int hashId = state.shortNameHash;
					ResultAnimator.Play (hashId, 0, 0.8f);
					_status = ResultAnimationStatus.Calculating;
					_starTweener.Play();
					return;
				// KillAll(true) completes each tween as it kills it, so the counters jump to their
				// final text.
				case ResultAnimationStatus.Calculating:
					DOTween.KillAll(true);
					return;
				case ResultAnimationStatus.InfoWindowViewing:
					return;
				case ResultAnimationStatus.Step4Playing:
					return;
				case ResultAnimationStatus.AnimationEnd:
					SceneChanger.SceneChangeStart();
					// Later presses become no-ops, so the scene change starts only once.
					_status = ResultAnimationStatus.SceneChangerWaiting;	
					return;
				case ResultAnimationStatus.SceneChangerWaiting:
					return;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// ダイアログを出してたらtrueを返す
		/// </summary>
		/// <returns></returns>
		private bool GetInfoWindow()
		{
			// True when any dialog was opened; CalculatinEnd then waits in InfoWindowViewing,
			// where presses are ignored, until an OK cross-fades to step 4.
			var retBool = false;

			// At most one of the stage or opponent notices opens here, and the costume notice
			// below can open as well, so two dialogs may be up at once. Each OK handler
			// cross-fades to step 4 and disposes its own dialog.
			switch (_nextStage.Status)
			{
				case MiviTraUser.NextStageStatus.None:
					break;
				case MiviTraUser.NextStageStatus.NewStage:
					var okOnlyDialog = Dialog.DoModal(string.Empty, "新しいステージが\n追加されたぜぃ", Dialog.Mode.OkOnly, Canvas);
					if(okOnlyDialog != null) okOnlyDialog.OnOkAsObservable().Subscribe(
						a =>
						{
							ResultAnimator.CrossFade("UIResultMissionStep4", 0f);
							okOnlyDialog.Dispose();
						}).AddTo(okOnlyDialog);
					retBool = true;
					break;
				case MiviTraUser.NextStageStatus.NewBattle:
					var okOnlyDialog2 = Dialog.DoModal(string.Empty, "新手のカコイさんが\n現れたようだなァ", Dialog.Mode.OkOnly, Canvas);
					if(okOnlyDialog2 != null) okOnlyDialog2.OnOkAsObservable().Subscribe(
						a =>
						{
							ResultAnimator.CrossFade("UIResultMissionStep4", 0f);
							okOnlyDialog2.Dispose();
						}).AddTo(okOnlyDialog2);
					retBool = true;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			var misson = _userMissonViewModels.FirstOrDefault(x => x.Type == MissionViewModel.MissionType.Missoin && x.IsClear && x.IsNew);

			// The current stage is the last one when it equals the highest StageId for this
			// battle; Max needs the lookup to return at least one stage.
			var lastStageId = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.StageMasterCacheRepository.FindByBattleId(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId).Max(x=>x.StageId);
			
			if (misson != null && lastStageId == SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId )
			{
				var okOnlyDialog = Dialog.DoModal(string.Empty, "万屋に新しいきせかえが\n入荷したぜぃ", Dialog.Mode.OkOnly, Canvas);
				if(okOnlyDialog != null) okOnlyDialog.OnOkAsObservable().Subscribe(
					a =>
					{
						ResultAnimator.CrossFade("UIResultMissionStep4", 0f);
						okOnlyDialog.Dispose();
					}).AddTo(okOnlyDialog);
				retBool = true;
			}
			
			return retBool;
		}
		
		/// <summary>
		/// 計算が終わった後に出す文章を決める
		/// </summary>
		private void CalculatinEnd()
		{
			if (GetInfoWindow())
			{
				_status = ResultAnimationStatus.InfoWindowViewing;
			}
			else
			{
				ResultAnimator.CrossFade("UIResultMissionStep4", 0f);
			}
		}
		
		/// <summary>
		/// 結果画面を抜けて選択画面に遷る
		/// </summary>
		private void GoToSelect()
		{
			SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Select);
		}

		public void UiResultAnimStep2StartCallback()
		{
			_status = ResultAnimationStatus.Step2Playing;
		}
		
		public void UiResultAnimStep2EndCallback()
		{
			// Any new clear holds the flow in MissionClear with the panel shown; without new
			// clears, step 3 starts at once.
			if (_userMissonViewModels.Any(x => x.IsNew))
			{
				MissionClearPanel.SetActive(true);
				_status = ResultAnimationStatus.MissionClear;
			}
			else
			{
				ResultAnimator.CrossFade("UIResultMissionStep3", 0f);
			}
		}

		public void UiResultAnimStep3StartCallback()
		{
			_status = ResultAnimationStatus.Step3Playing;
		}
		
		public void UiResultAnimStep3EndCallback()
		{
			_status = ResultAnimationStatus.Calculating;
			_starTweener.Play();
		}

		public void UiResultAnimStep4StartCallback()
		{
			_status = ResultAnimationStatus.Step4Playing;
		}

		public void UiResultAnimStep4EndCallback()
		{
			_status = ResultAnimationStatus.AnimationEnd;
		}

		/// <summary>
		/// Plays ClearedStart for missions first cleared in this run, enabling the stamp image one
		/// frame after the animator starts. Serials outside 1 to 3 have no slot and are skipped.
		/// The method ends by cross-fading to step 3, which is this class's way out of
		/// MissionClear.
		/// </summary>
		public void MissionUpdate()
		{
			foreach (var mission in _userMissonViewModels)
			{
				switch (mission.Serial)
				{
					case 1:
						Mission1Text.text = mission.Desc;
						if (mission.IsClear && mission.IsNew)
						{
							Mission1Animator.enabled = true;
							Mission1Animator.Play("ClearedStart");
							CoroutineCommon.CallWaitForOneFrame(() => { Mission1Image.enabled = true; });
						}
						break;
					case 2:
						Mission2Text.text = mission.Desc;
						if (mission.IsClear && mission.IsNew)
						{
							Mission2Animator.enabled = true;
							Mission2Animator.Play("ClearedStart");
							CoroutineCommon.CallWaitForOneFrame(() => { Mission2Image.enabled = true; });
						}
						break;
					case 3:
						Mission3Text.text = mission.Desc;
						if (mission.IsClear && mission.IsNew)
						{
							Mission3Animator.enabled = true;
							Mission3Animator.Play("ClearedStart");
							CoroutineCommon.CallWaitForOneFrame(() => { Mission3Image.enabled = true; });
						}	
						break;
					default:
						break;
				}
			}
			ResultAnimator.CrossFade("UIResultMissionStep3", 0f);
		}

		private  void MissionInit()
		{
			// Start sets these here; the step 2 end callback, GetInfoWindow and MissionUpdate all
			// read them afterwards.
			_userMissonViewModels = MissionManager.GetViewModels(_modeResult);

			// Missions cleared in earlier runs show their stamp at once in ClearedStay; new clears
			// stay hidden for MissionUpdate.
			foreach (var mission in _userMissonViewModels)
			{
				switch (mission.Serial)
				{
					case 1:
						Mission1Text.text = mission.Desc;
						if (mission.IsClear && mission.IsNew == false)
						{
							Mission1Image.enabled = true;
							Mission1Animator.enabled = true;
							Mission1Animator.CrossFade("ClearedStay", 0f);
						}
						break;
					case 2:
						Mission2Text.text = mission.Desc;
						if (mission.IsClear && mission.IsNew == false)
						{
							Mission2Image.enabled = true;
							Mission2Animator.enabled = true;
							Mission2Animator.CrossFade("ClearedStay", 0f);
						}
						break;
					case 3:
						Mission3Text.text = mission.Desc;
						if (mission.IsClear && mission.IsNew == false)
						{
							Mission3Image.enabled = true;
							Mission3Animator.enabled = true;
							Mission3Animator.CrossFade("ClearedStay", 0f);
						}	
						break;
					default:
						break;
				}
			}
		}

		public void LineBotton()
		{

			// Fills the message with the opponent's name, the stage number and the gold earned,
			// URL-escapes it and opens the share page through the OS.
			KakoiSanMaster kakoisan = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId);
			
			string content = string.Format("【対決！カコイさん】{0}-{1}戦目を{2}両を稼いでクリア！", kakoisan.Name, SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId, _modeResult.Gold) + "\n[Android]https://download.example/android\n[iOS]https://download.example/ios\n";
			Application.OpenURL(  "http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(content));
		}

		public void TwitterBotton()
		{
			// Same message as LineBotton, sent to a different share address.
			KakoiSanMaster kakoisan = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId);
			
			string content = string.Format("【対決！カコイさん】{0}-{1}戦目を{2}両を稼いでクリア！", kakoisan.Name, SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId, _modeResult.Gold) + "\n[Android]https://download.example/android\n[iOS]https://download.example/ios\n";
			Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(content));
		}
	}
}
