/*
 * Runs the select screen as four pages, switched by toggling panels and their title texts. The
 * back button pops a stack of actions whose bottom entry, Back, leads to the title. Buttons that
 * leave the screen only record _nextGameStatus and start SceneChanger, and Update hands that
 * status to GameManager once the flag is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MiviTra
{
	public class SelectControll : MonoBehaviour
	{
		public Text CurrentAllGold;

		public Text DailyHiScore;

		public GameObject SelectBattleMode;
		public GameObject SelectKakoisan;
		public GameObject SelectStage;
		public GameObject StageContext;
		public GameObject SelectDaily;
		public GameObject GoToMovie;

		public GameObject SelectBattleModeText;
		public GameObject SelectStageText;
		public GameObject SelectKakoiSanText;
		public GameObject SelectDailyText;

		public GameObject KakoisanBgImage;

		public GameObject DailyKakoisan;
		private GameObject _dailyKakoiSanPrefab;
		private KakoiSanMaster _dailyKakoiSanMaster;
		
		public SceneChanger SceneChanger;
		
		private int _dailyChallengeTimes;
		
		/// <summary>
		/// Each entry undoes one page move. Trace: Start leaves [Back]; GoToSelect2 pushes
		/// GoToSelect1; GoSelectStage pushes GoToSelect2. A press of back then runs GoToSelect2,
		/// which finds GoToSelect1 on top and does not push it again. A second press returns to the
		/// first page.
		/// </summary>
		private Stack<System.Action> _stackActions = new Stack<System.Action>();
		
		/// <summary>
		/// Stays Select unless a button picks another target before the scene change.
		/// </summary>
		GameManager.GameStatus _nextGameStatus = GameManager.GameStatus.Select;

		private void Start()
		{
			_stackActions.Push(Back);
			
			SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SetUp();
			
			_dailyKakoiSanMaster = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.DailyModeKakoiSan();
			// Loads the prefab for today's opponent by its ButtonName. SetParent with false keeps
			// its local layout values under DailyKakoisan.
			_dailyKakoiSanPrefab = (GameObject) Resources.Load(_dailyKakoiSanMaster.ButtonName);
			var dailyButton = Instantiate(_dailyKakoiSanPrefab);
			dailyButton.transform.SetParent(DailyKakoisan.transform, false);
			
			DailyHiScore.text = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.GetDailyHiScore(_dailyKakoiSanMaster.BattleId).ToString();
			
			SelectBattleMode.SetActive(true);
			SelectKakoisan.SetActive(false);
			SelectStage.SetActive(false);
			SelectDaily.SetActive(false);

			SelectBattleModeText.SetActive(true);
			SelectKakoiSanText.SetActive(false);
			SelectDailyText.SetActive(false);
			SelectStageText.SetActive(false);
			
			CurrentAllGold.text = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.Ryo.ToString();
		}
		
		private void Update()
		{
			if (SceneChanger.ChangeFlag)
			{
				SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(_nextGameStatus);
			}
		}
		
		public void GetSet()
		{
			_nextGameStatus = GameManager.GameStatus.GameMission;
			SceneChanger.SceneChangeStart();
		}

		public void GoToDaily()
		{
			// The battle, stage 1 and Daily mode are set and a challenge is used up before the
			// scene change starts.
			SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId = _dailyKakoiSanMaster.BattleId;
			SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId = 1;
			SingletonMonoBehaviour<ResultManager>.Instance.CurrentGameMode = GameMode.Daily;
			
			SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UseDailyChallengeTimes();
			_nextGameStatus = GameManager.GameStatus.GameDaily;
			
			SceneChanger.SceneChangeStart();
		}

		public void GoToSelect1()
		{
			SelectBattleMode.SetActive(true);
			SelectKakoisan.SetActive(false);
			SelectStage.SetActive(false);
			SelectDaily.SetActive(false);
			SelectBattleModeText.SetActive(true);
			SelectKakoiSanText.SetActive(false);
			SelectDailyText.SetActive(false);
			SelectStageText.SetActive(false);
		}

		public void GoToSelect2()
		{
			SelectBattleMode.SetActive(false);
			SelectKakoisan.SetActive(true);
			SelectStage.SetActive(false);
			SelectDaily.SetActive(false);
			SelectBattleModeText.SetActive(false);
			SelectKakoiSanText.SetActive(true);
			SelectDailyText.SetActive(false);
			SelectStageText.SetActive(false);
			
			// Coming back from the stage list, the way back to the first page is already stacked.
			if (_stackActions.Count == 0 || _stackActions.Peek() != (System.Action)GoToSelect1) _stackActions.Push(GoToSelect1);
		}
		
		public void GoSelectStage(int battleId)
		{
			SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId = battleId;
			GoToSelect3();
		}

		public void GoToSelect3()
		{
			// Opening the stage list always sets CurrentGameMode to Mission.
			SingletonMonoBehaviour<ResultManager>.Instance.CurrentGameMode = GameMode.Mission;
			
			SelectBattleMode.SetActive(false);
			SelectKakoisan.SetActive(false);
			SelectStage.SetActive(true);
			SelectDaily.SetActive(false);
			
			SelectBattleModeText.SetActive(false);
			SelectKakoiSanText.SetActive(false);
			SelectDailyText.SetActive(false);
			SelectStageText.SetActive(true);
			
			_stackActions.Push(GoToSelect2);
		}

		public void StageScroll()
		{
			// index はそのステージが何番目にあるか、大抵の場合は　ステージ番号 - 1 にして考えます。
			var index = SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId -1;
			// A CurrentStageId of 1 gives index 0; a stage id of 0 or below would give a negative
			// index, so it is clamped to 0.
			if (index < 0)
			{
				index = 0;
			}
			
			var scroll = StageContext.GetComponent<StageItemScrollController>();
			// SetCenterItem runs one frame later, through CoroutineCommon.
			CoroutineCommon.CallWaitForOneFrame(() => { 
				scroll.SetCenterItem(index);
			});
			
		}
	
		public void GoToSelect4()
		{
			SelectBattleMode.SetActive(false);
			SelectKakoisan.SetActive(false);
			SelectStage.SetActive(false);
			SelectDaily.SetActive(true);
			
			SelectBattleModeText.SetActive(false);
			SelectKakoiSanText.SetActive(false);
			SelectDailyText.SetActive(true);
			// The daily page goes straight back to the first page.
			_stackActions.Push(GoToSelect1);
		}

		public void GoToShop()
		{
			_nextGameStatus = GameManager.GameStatus.Shop;
			SceneChanger.SceneChangeStart();
		}

		public void OnAchievementButton()
		{
			SingletonMonoBehaviour<AchievementManager>.Instance.ShowAchievementsUI();
		}
		
		public void Back()
		{
			_nextGameStatus = GameManager.GameStatus.Title;
			SceneChanger.SceneChangeStart();
		}

		public void BackBotton()
		{	
			// Pop throws InvalidOperationException on an empty stack; Back at the bottom is popped
			// and run like any other entry.
			System.Action action = _stackActions.Pop();
			action();
		}

		public void OnEnterButtonSound()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE002", 0f);
		}

		public void OnBackButtonSound()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE003", 0f);
		}

		public void OnLargeEnterButtonSound()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE001", 0f);
		}
	}
}
