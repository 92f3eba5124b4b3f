/*
 * Runs one mission battle as a per-frame state machine. Setup loads the Game scene and sets
 * Preload. Each Execute call then acts on _missionStatus and moves it forward once the scene is
 * loaded, the player touches the screen, or a UiGame animation on layer 0 has finished. Preload
 * looks up scene objects and spawns the Kakoisan and background once, while InitGame resets timer,
 * life and combos and can be re-entered through ChangeStatusInit. During Do the base class timer,
 * block check and ball check call back into TimeOut, RecoverCheck and RingOut, which lead to
 * GameOver, a block refill or Rest. Block hits arrive through InvokeAtack and Combo, which are
 * handed to StageManager.SetUpBlocks; the last hit leads to Clear, which stores the result before
 * Tidy and End hand over to the result task.
 */
using System;
using DG.Tweening;
using PathologicalGames;
using Unity.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MiviTra
{
    public class MissionModeManager : ModeManagerBase, IStateManager, IChangeStatusInit, IChangeStatusInterRupt, ICanPose
    {
        /// <summary>
        /// Current step of Execute's state machine. Besides Execute, it is also set by
        /// ChangeStatusEnd, ChangeStatusInit, ChangeStatusInterRupt, TimeOut, RingOut and the
        /// final-hit callback.
        /// </summary>
        private GameMissionStatus _missionStatus;
        public enum GameMissionStatus
        {
            Preload,
            Init,
            Ready,
            Start,
            Do,
            Tidy,
            End,
            Rest,
            Clear,
            GameOver,
            InterRupt,
            ChangeTaskSelect,
            OutOfStatus
            
        }
        
        public int BattleId;
        public int StageId;
        /// <summary>
        /// Remaining Kakoisan life. InitGame sets it to StageManager.KakoisanLifeMax and each hit
        /// in InvokeAtack lowers it; it is clamped to 0 only on the final hit.
        /// </summary>
        private int _kakoisanLife;

        private GameObject _comboPrefab;
        private Animator _backgroundAnim;
        /// <summary>
        /// Passed to SetMissionResult on Clear. InitGame sets it to true and RingOut sets it to
        /// false, so it stays true only if no ball left the field since the last InitGame.
        /// </summary>
        private bool _isRingOut = false;
        private GameObject _finalEffectPrefab;

        /// <summary>
        /// 場を初期化します
        /// </summary>
        public void Setup()
        {
            // The scene loads only when it is not already loaded. The load finishes later, so the
            // Preload step of Execute polls isLoaded before touching any scene object.
            if (!SceneManager.GetSceneByName("Game").isLoaded)
            {
                SceneManager.LoadScene("Game");
                
            }

            //ミッション確認
            _missionStatus = GameMissionStatus.Preload;
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SetUp();
        }
        /// <summary>
        /// フレーム毎に動作処理を行います
        /// </summary>
        public void Execute()
        {

            switch (_missionStatus)
            {
                case GameMissionStatus.Preload:
                 var scene = SceneManager.GetSceneByName("Game");
                    if (scene.isLoaded)
                    {
                        //読み込み
                        Preload();
                        _missionStatus = GameMissionStatus.Init;
                    }

                    break;
                case GameMissionStatus.Init:
                    //ゲーム初期化
                    SingletonMonoBehaviour<SoundManager>.Instance.InitLoopSE();
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("BGM002",0.9f);

                    InitGame();

                    StageManager.BallSetUp();

                 _missionStatus = GameMissionStatus.Ready;
                    break;
                case GameMissionStatus.Ready:
                    //絵取り確認
                    bool readyToStart = false;
                    // Any finger on the screen starts the round; with no touch the state stays
                    // Ready and this check repeats on the next frame.
                    if (Input.touchCount >= 1)
                    {
                        readyToStart = true;
                    }

                    if (readyToStart)
                    {
                        _missionStatus = GameMissionStatus.Start;
                        // The Ready animation is what the Start step waits on; once it has played
                        // through, Start switches to GO and releases the ball.
                        UiGame.CrossFade("UI_Anim_Ready",0);
                        ReadyToStartPanel.SetActive(false);
                        Walls2D.ChangeToDoStatus();
                        KakoisanOpeningAnim.CrossFade("GameKakoisanInfoStay", 0);
                        // The HP display is initialised from _kakoisanLife, which InitGame has
                        // just reset to the stage maximum.
                        KakoisanHp.Init(_kakoisanLife);
                    }


                    break;
                case GameMissionStatus.Start:
                    //はじまるよー
                    var stateInfo =UiGame.GetCurrentAnimatorStateInfo(0);
                    // normalizedTime reaches 1 once the current layer-0 state has played through,
                    // so this waits for the Ready animation to end.
                    if (stateInfo.normalizedTime >= 1)
                    {
                        _missionStatus = GameMissionStatus.Do;
                        UiGame.CrossFade("UI_Anim_GO",0);
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE006");
                        StageManager.BallStart();
                        // The pause button is turned on only from here, matching CanPose, which
                        // allows pausing only in Do.
                        StageManager.PoseButton(true);
                    }

                    break;
                case GameMissionStatus.Do:
                    // Within a Do frame the timer may call TimeOut, the block check may call
                    // RecoverCheck and the ball check may call RingOut. Each of these can change
                    // _missionStatus, and the calls after it still run in the same frame.
                    PlayTimer();

                    CheckBlockAll();
                    
                    CheckBall();

                    break;
                case GameMissionStatus.Tidy:
                    
                    var stateEndInfo =UiGame.GetCurrentAnimatorStateInfo(0);
                    if (stateEndInfo.normalizedTime >= 1)
                    {
                        // GameManager.ChangeTask tidies this manager when it leaves; End only
                        // waits for SceneChanger.
                        SceneChanger.SceneChangeStart();

                        _missionStatus = GameMissionStatus.End;
                    }

                    break;
                case GameMissionStatus.End:
                    // Waits for the scene change started in the Tidy step before switching to the
                    // result task.
                    if (SceneChanger.ChangeFlag)
                    {
                        SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.MissionResult);
                    }
                    break;
                case GameMissionStatus.Rest:
                    var stateRestInfo =UiGame.GetCurrentAnimatorStateInfo(0);
                    if (stateRestInfo.normalizedTime >= 1)
                    {
                        // Each ring-out costs 5 seconds, e.g. 32.4 left becomes 27.4 and 3 left
                        // becomes 0. Going back to Start replays Ready and GO before the ball is
                        // released again.
                        TimePenalty(5);
                        SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusExtra();
                        _missionStatus = GameMissionStatus.Start;
                        UiGame.CrossFade("UI_Anim_Ready",0);
                    }

                    break;
                case GameMissionStatus.Clear:
                    var stateClearInfo =UiGame.GetCurrentAnimatorStateInfo(0);
                    if (stateClearInfo.normalizedTime >= 1)
                    {
                        // The running combo is folded into the maximum before saving, since Combo
                        // only raises CurrentCombo.
                        if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo >
                            SingletonMonoBehaviour<ResultManager>.Instance.CurrentMaxCombo)
                        {
                            SingletonMonoBehaviour<ResultManager>.Instance.CurrentMaxCombo =
                                SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo;
                        }
                        // Remaining time is rounded up, so 12.3 seconds left is stored as 13. The
                        // next argument is the stage's full time limit, e.g. 1 minute and 30
                        // seconds gives 90.
                        var second =(int ) Math.Ceiling(Seconds);
                        SingletonMonoBehaviour<ResultManager>.Instance.SetMissionResult(BattleId,StageId,true,second,(int)(StageManager.Minutes * 60 + StageManager.Seconds),StageManager.KakoisanLifeMax,SingletonMonoBehaviour<ResultManager>.Instance.CurrentMaxCombo,_isRingOut);

                        
                        // Nothing plays a new UiGame state in between, so Tidy finds the finish
                        // animation already done and starts the scene change on its first frame.
                        _missionStatus = GameMissionStatus.Tidy;
                    }

                    break;
                case GameMissionStatus.GameOver:
                    var stateGameOverInfo =UiGame.GetCurrentAnimatorStateInfo(0);
                    // Waits for the UITimeOver animation started in TimeOut before showing the
                    // game-over panel.
                    if (stateGameOverInfo.normalizedTime >= 1)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE029");
                        UiGame.CrossFade("UIAnimStay",0);
                        StageManager.BallStop();
                        GameOverPanel.SetActive(true);
                        
                        // OutOfStatus does nothing, so the game stays on the game-over panel until
                        // a call from outside Execute, such as ChangeStatusInit or
                        // ChangeStatusInterRupt, changes the state.
                        _missionStatus = GameMissionStatus.OutOfStatus;
                    }

                    break;
                case GameMissionStatus.InterRupt:
                    
                    // The scene change starts here, and ChangeTaskSelect waits for it to finish
                    // before switching to the Select task.
                    SceneChanger.SceneChangeStart();
                    _missionStatus = GameMissionStatus.ChangeTaskSelect;
                    
                    break;
                case GameMissionStatus.ChangeTaskSelect:
                    if (SceneChanger.ChangeFlag)
                    {
                        SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Select);
                    }
                    
                    break;
                case GameMissionStatus.OutOfStatus:
                    //おわりました
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Drops the references filled in by Preload so they are not used after the task changes.
        /// SwipGuideSp is cleared before Walls2D is set to null, because it is reached through
        /// Walls2D.
        /// </summary>
        public void Tidy()
        {
            StageManager = null;
            KakoisanAnim = null;
            KakoisanHp = null;
            Walls2D.SwipGuideSp = null;
            Walls2D = null;
            
          
            
        }

        /// <summary>
        /// Jumps straight to End, which only waits on SceneChanger.ChangeFlag; no mission result is
        /// stored on this path.
        /// </summary>
        public void ChangeStatusEnd()
        {
            _missionStatus = GameMissionStatus.End;
        }

        /// <summary>
        /// Restarts the round without re-running Preload. Balls and second balls are removed and
        /// lines are reset, then the next Execute runs InitGame and BallSetUp again. The Kakoisan
        /// and background spawned in Preload are reused.
        /// </summary>
        public void ChangeStatusInit()
        {
            StageManager.BallDestroy();
            SecondBallKillAll();
            SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusExtra();
             _missionStatus = GameMissionStatus.Init;
        }

        private void Preload()
        {
           
            //IDは取得できているものとする
            BattleId = SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId;
            StageId = SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId;

            // GameObject.Find takes hierarchy paths and finds only active objects; if an object is
            // missing, the GetComponent call after it throws.
            CountDown = GameObject.Find("BattleHeader/CountDown/Text").GetComponent<Text>();
            Timer = GameObject.Find("BattleHeader/BGImage/TimeBG/Time").GetComponent<Text>();
            // StageManager must be looked up before the panels below, which are read from its
            // fields.
            StageManager = GameObject.Find("StageManager").GetComponent<StageManager>();
            
            KakoBasePostion = GameObject.Find("KakoisanBase/KakoisanInfo/KakoiMask");
            KakoisanHp =   GameObject.Find("KakoisanBase/KakoisanInfo/BGImage/HP").GetComponent<KakoisanHP>();
            UiGame = GameObject.Find("BattleHeader/UI_START").GetComponent<Animator>();
            SceneChanger = GameObject.Find("BattleHeader/SceneChanger").GetComponent<SceneChanger>();
            Walls2D = GameObject.Find("Walls2D").GetComponent<Walls2D>();
            KakoisanOpeningAnim =GameObject.Find("KakoisanBase/KakoisanInfo").GetComponent<Animator>();

            //いろんなパネル読み込み
            AoriPanel = StageManager.StageAoriPanel;
            ReadyToStartPanel = StageManager.StageReadyToStartPanel;
            GameOverPanel = StageManager.StageGameOverPanel;
            BlockHolder = StageManager.StageBlockHolder;
            
            
            ComboAnimator = GameObject.FindGameObjectWithTag("ComboAnim");
            
            //Kakoisan読み込み
            var basicInfo =
                SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository
                    .FindById(BattleId);
            // The prefab path comes from the Kakoisan master entry for BattleId. The instance is
            // parented under KakoiMask with worldPositionStays false, so it keeps its own local
            // position and scale relative to the mask.
            var battlePrefab =(GameObject) Resources.Load(basicInfo.PrefabName);
            var kakoiBattle = UnityEngine.Object.Instantiate(battlePrefab);
            kakoiBattle.transform.SetParent(KakoBasePostion.transform,false);
            KakoisanAnim = kakoiBattle.GetComponent<Animator>();
            
            
            //背景読み込み
            var stageBG = UnityEngine.Object.Instantiate(StageManager.BGPrefab);
            // The background animator is kept so the final hit can play BgFinish on it.
            _backgroundAnim = stageBG.GetComponent<Animator>();
            
            
            DamegeEffectPrefab = (GameObject)Resources.Load("Prefabs/Effect/HommigBezier");
            RingOutEffectPrefab = (GameObject)Resources.Load("Prefabs/Effect/BallCrash");
            
            _comboPrefab = (GameObject) Resources.Load("Prefabs/UI/ComboText");
            
            _finalEffectPrefab =  (GameObject)Resources.Load("Prefabs/Effect/FinalHommig");
            
            //チップスの呼び出し
            var tipsInfo= SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.TipsMasterCacheRepository.FindById(BattleId, StageId);
            // Tips are optional for each battle and stage. When an entry is found, the tips object
            // is parented to ReadyToStartPanel, so it shows and hides with that panel.
            if (tipsInfo != null)
            {
                var tips =(GameObject) Resources.Load(tipsInfo.PrefabName);
                var tipsGameObj = UnityEngine.Object.Instantiate(tips);
                tipsGameObj.transform.SetParent(ReadyToStartPanel.transform,false);
            }
        }

        private void InitGame()
        {
            CountDown.enabled = false;
            GuideTime = StageManager.GuideTime;

            IsSiren = false;
            // The time limit is rebuilt from the stage every round, e.g. Minutes 1 and Seconds 30
            // give 90; this replaces the base class default of 20.
            Seconds = StageManager.Minutes * 60 +StageManager.Seconds;


            Timer.text = Seconds.ToString();
            _kakoisanLife = StageManager.KakoisanLifeMax;
            
            
            AoriPanel.SetActive(false);
            
            SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo = 0;
            SingletonMonoBehaviour<ResultManager>.Instance.CurrentMaxCombo =0;

            _isRingOut = true;
            
            UiGame.Play("UIAnimStay");
            
            
            
            ReadyToStartPanel.SetActive(true);
            
            GameOverPanel.SetActive(false);
            
          
            StageManager.Init();
            // These two callbacks are how block hits reach this class: InvokeAtack applies damage
            // and Combo counts the combo.
            StageManager.SetUpBlocks(InvokeAtack,Combo);


            KakoisanOpeningAnim.CrossFade("GameKakoisanInfoOpen", 0);
           KakoisanHp.SetUp();
            StageManager.KakoSetup(true);
            
            
            // Pausing stays off through Ready and Start and is turned on when Do begins.
            StageManager.PoseButton(false);
            
        }

        public float GetKakoisanLife()
        {
            // Returns life as a fraction of the maximum, e.g. 150 of 300 gives 0.5. Because this
            // is float division, a maximum of 0 gives NaN or infinity instead of an exception.
            return (float)_kakoisanLife / (float)StageManager.KakoisanLifeMax;
        }
        protected override void TimeOut()
        {
            // UITimeOver is the animation the GameOver step waits on before showing its panel.
            UiGame.CrossFade("UITimeOver",0);
            SingletonMonoBehaviour<SoundManager>.Instance.AttachBGMSource.Stop();
            SingletonMonoBehaviour<SoundManager>.Instance.StopLoopSE();
            
            _missionStatus = GameMissionStatus.GameOver;
            StageManager.BallStop();
            
            SecondBallKillAll();
            StageManager.PoseButton(false);
            
            Walls2D.ChangeToOutOfStatus();
            
            SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusOutOfStatus();
        }


        protected override void RingOut(Vector3 position)
        {
            base.RingOut(position);
            // The effect and UIRingOut play at the ring-out point; the Rest step waits for
            // UIRingOut to finish before applying the time penalty.
            UnityEngine.Object.Instantiate(RingOutEffectPrefab, position, Quaternion.identity);
            UiGame.CrossFade("UIRingOut", 0);
            // Leaving Do stops the CheckBall calls, so RingOut fires once per lost ball even
            // though the ball stays out of bounds until it is set up again.
            _missionStatus = GameMissionStatus.Rest;
            Walls2D.ResetRotation();
            // Stopping and setting up the ball again is handed to
            // CoroutineCommon.CallWaitForOneFrame instead of being run here.
            CoroutineCommon.CallWaitForOneFrame(() =>
            {
                StageManager.BallStop();
                StageManager.BallSetUp();
            });

            _isRingOut = false;
            SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusOutOfStatus();
        }

        protected override void RecoverCheck()
        {
            // Called whenever no Block01 or Bomb is left. With life above 0 the field is refilled;
            // at 0 the final hit in InvokeAtack has already moved the round toward its end.
            if (_kakoisanLife > 0)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE017");
                var uiGameStateInfo = UiGame.GetCurrentAnimatorStateInfo(0);
                // If UIBreakMore has already played through, it is restarted from time 0 by its
                // hash; otherwise it is started by name.
                if (uiGameStateInfo.normalizedTime >= 1 && uiGameStateInfo.IsName("UIBreakMore"))
                {
                    UiGame.Play(uiGameStateInfo.shortNameHash,0,0);
                }
                else
                {
                    UiGame.Play("UIBreakMore");    
                }
                SecondBallKillAll();
                SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusExtra();
                // The refilled blocks get the same hit and combo callbacks as in InitGame.
                StageManager.RecoverBlocks(InvokeAtack,Combo);
            }
        }
        
        
        protected override void InvokeAtack(int combo, Vector3 postion)
        {

            // Damage is the block base damage times the combo bonus, truncated to int; e.g. a base
            // of 100 with a bonus of 1.5 gives 150.
            var damegeBonus = MiviTraUtil.DamegeBonus(combo);

           var damegeInt =(int) (MiviTraConst.Damege.Block * damegeBonus);

            // z is set to -10 for the combo text and for the effect spawned at this point.
            postion.z = -10;
            
            // The combo text is taken from the Crashes pool rather than created with Instantiate.
            var combotxtTransform =  PoolManager.Pools["Crashes"].Spawn(_comboPrefab,postion,Quaternion.identity);

            var comboTxt = combotxtTransform.GetComponent<ComboTxt>();
            comboTxt.SetDamage(damegeInt);
            // Life drops at once, so the next hit and RecoverCheck already see the new value,
            // while the HP bar and hit animation wait for the effect to land.
            _kakoisanLife-= damegeInt;
			if (_kakoisanLife > 0) {
				
                var comboEffect = UnityEngine.Object.Instantiate(DamegeEffectPrefab, postion, Quaternion.identity);
				
                var comboEffectBazier = comboEffect.GetComponentInChildren<HommingBezier>();
                var trail = comboEffect.GetComponentInChildren<TrailRenderer>();
                // Trail width follows the bonus, e.g. a bonus of 1.5 gives a width of 3.
                trail.startWidth =(float) damegeBonus * 2;
                // The callback reads _kakoisanLife when it runs, not now, so with several hits in
                // flight each landing shows the latest life.
                comboEffectBazier.Callback = () =>
                {
                    KakoisanAnim.Play("Damage", 0, 0);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE010");
                    KakoisanHp.Atack(_kakoisanLife, GetKakoisanLife());
                };
            } else {


				// Overkill is clamped so the stored life never goes below 0.
				if (_kakoisanLife < 0) {
					_kakoisanLife = 0;
				}

				var comboEffect = UnityEngine.Object.Instantiate(_finalEffectPrefab, postion, Quaternion.identity);
				var comboEffectBazier = comboEffect.GetComponentInChildren<HommingBezier>();
                var trail = comboEffect.GetComponentInChildren<TrailRenderer>();
				trail.startWidth =(float) damegeBonus * 2;
                // Balls, pause and the timer are stopped right away so that no more hits or
                // time-outs happen during the final effect. Clear is set only when the effect lands.
                _missionStatus = GameMissionStatus.OutOfStatus;
                StageManager.BallStop();
                StageManager.BallDestroy();
                SecondBallKillAll();
                StageManager.PoseButton(false);
                Walls2D.ChangeToOutOfStatus();
				// When the final effect lands, the background and Kakoisan play their finish
				// animations, the HP bar empties and the sound changes. UI_Anim_Finish then
				// starts, and the Clear step waits on it.
				comboEffectBazier.Callback = () => {

					 					    _backgroundAnim.CrossFade("BgFinish", 0);
                        KakoisanAnim.CrossFade("Lose", 0);
					
					KakoisanHp.Atack(0, 0);

                    SingletonMonoBehaviour<SoundManager>.Instance.InitLoopSE();
					SingletonMonoBehaviour<SoundManager>.Instance.AttachBGMSource.Stop();
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE014",0.1f);
					UiGame.CrossFade("UI_Anim_Finish", 0);
					_missionStatus = GameMissionStatus.Clear;

				};
			}
        }

        protected override void ViewGuide(int viewTime)
        {
            // Called by PlayTimer when the countdown guide first triggers; besides the base call,
            // it shows AoriPanel and switches the BGM.
            base.ViewGuide(viewTime);
            AoriPanel.SetActive(true);
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("BGM004",0.9f);
		}

        public void ChangeStatusInterRupt()
        {
            // Can be set from any state; on the next Execute the scene change toward Select
            // begins.
            _missionStatus = GameMissionStatus.InterRupt;
        }
        
        public bool CanPose()
        {
           // Pausing is allowed only while the round is running, not during Ready, Start, Rest or
           // the end states.
           if(_missionStatus == GameMissionStatus.Do){
               return true;
           }
           else
           {
               return false;
           }


        }

        public void DebugKakoiSan()
        {
            // Lowers life with no effect or HP update. If life was at or below 10000, the next hit
            // takes the final-hit branch.
            _kakoisanLife -= 10000;
        }
        
    }
}
