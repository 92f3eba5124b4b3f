/*
 * Runs one daily battle as a state machine advanced by repeated Execute calls. Setup loads the
 * DailyGame scene, Preload wires scene objects once it is loaded, and InitGame resets the
 * counters. A touch then starts the ready animation, and Do advances the timer and checks blocks
 * and ball. The TimeOut, RingOut and RecoverCheck overrides move play out of Do: a ring-out pauses
 * in Rest and returns through Start, while a timeout goes through Clear, where the result is
 * stored, then Tidy and End, which hand over to the DailyResult task.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MiviTra {
  public class DailyModeManager : ModeManagerBase, IStateManager, ICanPose {
    public enum GameDailyStatus {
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
      OutOfStatus
    }

    /// <summary>
    /// Current phase; Execute branches on it, and TimeOut, RingOut and ChangeStatusEnd overwrite it
    /// from outside the switch.
    /// </summary>
    GameDailyStatus _dailyStatus;
    /// <summary>
    /// Counts RecoverCheck calls and is shown in _gekiText; with _blockNum (InvokeAtack calls) and
    /// _kakoOutNum (ring-outs) it is zeroed in InitGame and passed to SetDailyResult in Clear.
    /// </summary>
    int _beatNum;
    int _blockNum;
    int _kakoOutNum;
    Text _gekiText;
    /// <summary>
    /// Copied from ResultManager in Preload and used as the id for the master cache lookup that
    /// picks the Kakoisan prefab.
    /// </summary>
    int _battleId;

    public void Setup() {
      // The load is skipped when DailyGame is already loaded; either way Execute starts in
      // Preload, which waits for the scene.
      if (!SceneManager.GetSceneByName("DailyGame").isLoaded) {
        SceneManager.LoadScene("DailyGame");
      }
      _dailyStatus = GameDailyStatus.Preload;
    }

    public void Execute() {
      switch (_dailyStatus) {
        case GameDailyStatus.Preload:
          // Preload looks scene objects up by name, so it runs only once the scene reports loaded;
          // until then each call leaves the status unchanged.
          var scene = SceneManager.GetSceneByName("DailyGame");
          if (scene.isLoaded) {
            Preload();
            _dailyStatus = GameDailyStatus.Init;
          }
          break;

        case GameDailyStatus.Init:
          InitGame();
          SoundManager.Instance.InitLoopSE();
          SoundManager.Instance.PlayBGM("BGM003", 0.9f);

          StageManager.BallSetUp();
          _dailyStatus = GameDailyStatus.Ready;
          break;

        case GameDailyStatus.Ready:
          var isTouched = false;
          // A touch count of one or more starts the round; UiGame was disabled in InitGame and is
          // re-enabled here so the ready animation can play.
          if (Input.touchCount >= 1) {
            isTouched = true;
          }

          if (isTouched) {
            _dailyStatus = GameDailyStatus.Start;
            UiGame.enabled = true;
            UiGame.CrossFade("UI_Anim_Ready", 0);
            ReadyToStartPanel.SetActive(false);
            KakoisanOpeningAnim.CrossFade("GameKakoisanInfoDailyStay", 0);
            Walls2D.ChangeToDoStatus();
          }

          break;

        case GameDailyStatus.Start:
          // normalizedTime reaches 1 once the current state has played through, so the ball is
          // released only after the ready animation ends.
          var readyState = UiGame.GetCurrentAnimatorStateInfo(0);
          if (readyState.normalizedTime >= 1) {
            _dailyStatus = GameDailyStatus.Do;
            UiGame.CrossFade("UI_Anim_GO", 0);
            SoundManager.Instance.PlaySE("SE006", 0.0f);
            StageManager.BallStart();
          }

          break;

        case GameDailyStatus.Do:
          PlayTimer();
          CheckBlockAll();
          CheckBall();
          break;

        // Reached from Clear; waits for the game-set animation, then starts the scene change and
        // waits for it in End.
        case GameDailyStatus.Tidy:
          var gameSetState = UiGame.GetCurrentAnimatorStateInfo(0);
          if (gameSetState.normalizedTime >= 1) {
            SceneChanger.SceneChangeStart();
            _dailyStatus = GameDailyStatus.End;
          }

          break;

        case GameDailyStatus.End:
          // Keeps polling until SceneChanger reports its flag, then switches the game to the
          // DailyResult task.
          if (SceneChanger.ChangeFlag) {
            GameManager.Instance.ChangeTask(GameManager.GameStatus.DailyResult);
          }
          break;

        // Entered from RingOut. Once the ring-out animation ends, play goes back to Start and
        // replays the ready animation before the ball is released again; the timer keeps running
        // meanwhile.
        case GameDailyStatus.Rest:
          var outState = UiGame.GetCurrentAnimatorStateInfo(0);
          if (outState.normalizedTime >= 1) {
            _dailyStatus = GameDailyStatus.Start;
            UiGame.CrossFade("UI_Anim_Ready", 0);
            LineManager.Instance.ChangeStatusExtra();
          }

          PlayTimer();
          break;

        case GameDailyStatus.Clear:
          var clearState = UiGame.GetCurrentAnimatorStateInfo(0);
          if (clearState.normalizedTime >= 1) {
            // Keeps the larger of the running combo and the stored maximum before the result is
            // recorded.
            if (ResultManager.Instance.CurrentCombo > ResultManager.Instance.CurrentMaxCombo) {
              ResultManager.Instance.CurrentMaxCombo = ResultManager.Instance.CurrentCombo;
            }

            ResultManager.Instance.SetDailyResult(_beatNum, _kakoOutNum, _blockNum, ResultManager.Instance.CurrentMaxCombo);
            _dailyStatus = GameDailyStatus.Tidy;
          }

          break;
        case GameDailyStatus.GameOver:
          break;
        case GameDailyStatus.OutOfStatus:
          break;
        default:
          // Only reached for values outside the enum.
          throw new ArgumentOutOfRangeException();
      }
    }


    public void Tidy() {
      StageManager = null;
      KakoisanAnim = null;
      KakoisanHp = null;
      // SwipGuideSp is cleared before Walls2D itself, because it is reached through Walls2D.
      Walls2D.SwipGuideSp = null;
      Walls2D = null;
    }

    public void ChangeStatusEnd() {
      // Jumps straight to End, skipping Clear and Tidy, so no daily result is stored and no scene
      // change is started here; End then waits on SceneChanger.ChangeFlag.
      _dailyStatus = GameDailyStatus.End;
    }

    void Preload() {
      _battleId = ResultManager.Instance.CurrentBattleId;
      // These lookups depend on exact tags and hierarchy paths in DailyGame; if an object is
      // renamed, Find returns null and the GetComponent call on it fails.
      CountDown = GameObject.FindGameObjectWithTag("CountDown").GetComponent<Text>();
      _gekiText = GameObject.Find("KakoisanBaseDaily/KakoisanInfo/BGImage/DailyHP/HP_Base/GekiPanel/GekiText").GetComponent<Text>();
      StageManager = GameObject.Find("StageManager").GetComponent<StageManager>();
      KakoBasePostion = GameObject.Find("DailyBattleHeader/KakoisanBaseDaily/KakoisanInfo/KakoiMask");
      SceneChanger = GameObject.Find("DailyBattleHeader/SceneChanger").GetComponent<SceneChanger>();
      UiGame = GameObject.Find("DailyBattleHeader/UI_START").GetComponent<Animator>();
      KakoisanOpeningAnim = GameObject.Find("DailyBattleHeader/KakoisanBaseDaily/KakoisanInfo").GetComponent<Animator>();
      Walls2D = GameObject.Find("Walls2D").GetComponent<Walls2D>();
      Timer = GameObject.FindGameObjectWithTag("Time").GetComponent<Text>();
      ComboAnimator = GameObject.FindGameObjectWithTag("ComboAnim");

      // StageManager must be assigned above before these panels are read from it.
      AoriPanel = StageManager.StageAoriPanel;
      ReadyToStartPanel = StageManager.StageReadyToStartPanel;
      BlockHolder = StageManager.StageBlockHolder;
      // The prefab is chosen by _battleId; passing false to SetParent keeps its local transform
      // under KakoBasePostion.
      var kakoisanEntity = ResultManager.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(_battleId);
      var kakoisanPrefab = (GameObject)Resources.Load(kakoisanEntity.PrefabName);
      var obj = UnityEngine.Object.Instantiate(kakoisanPrefab);
      obj.transform.SetParent(KakoBasePostion.transform, false);
      KakoisanAnim = obj.GetComponent<Animator>();
      UnityEngine.Object.Instantiate(StageManager.BGPrefab);
      DamegeEffectPrefab = (GameObject)Resources.Load("Prefabs/Effect/HommigBezier");
      RingOutEffectPrefab = (GameObject)Resources.Load("Prefabs/Effect/BallCrash");
    }

    void InitGame() {
      CountDown.enabled = false;
      GuideTime = StageManager.GuideTime;
      IsSiren = false;
      // Total time in seconds: for example, Minutes 1 and Seconds 30 give 90, which Timer shows at
      // once.
      Seconds = StageManager.Minutes * 60f + StageManager.Seconds;
      Timer.text = Seconds.ToString();
      _beatNum = 0;
      _kakoOutNum = 0;
      _blockNum = 0;
      // The animator stays off and the ready panel stays on until the first touch in Ready.
      UiGame.enabled = false;
      ReadyToStartPanel.SetActive(true);
      ResultManager.Instance.CurrentCombo = 0;
      ResultManager.Instance.CurrentMaxCombo = 0;
      // InvokeAtack and Combo are passed as callbacks; RecoverCheck passes the same pair to
      // RecoverBlocks.
      StageManager.SetUpBlocks(InvokeAtack, Combo);
    }

    protected override void TimeOut() {
      UiGame.CrossFade("UIGameSet", 0);
      // Clear makes Execute wait for UIGameSet to finish before storing the result; the balls stop
      // at once.
      _dailyStatus = GameDailyStatus.Clear;
      StageManager.BallStop();
      SecondBallKillAll();
      Walls2D.ChangeToOutOfStatus();
      SoundManager.Instance.InitLoopSE();
    }

    protected override void RingOut(Vector3 position) {
      base.RingOut(position);
      UnityEngine.Object.Instantiate(RingOutEffectPrefab, position, Quaternion.identity);
      UiGame.CrossFade("UIRingOut", 0);
      _dailyStatus = GameDailyStatus.Rest;
      _kakoOutNum++;
      LineManager.Instance.ChangeStatusOutOfStatus();
      StageManager.KakoSetup(true);
      // BallStop and BallSetUp are deferred through CallWaitForOneFrame rather than run within
      // this call.
      CoroutineCommon.CallWaitForOneFrame(() => {
        StageManager.BallStop();
        StageManager.BallSetUp();
      });
    }

    protected override void RecoverCheck() {
      _beatNum++;
      _gekiText.text = _beatNum.ToString();
      var state = UiGame.GetCurrentAnimatorStateInfo(0);
      // A finished UIBreakMore is restarted from time 0 through its hash; in every other case the
      // state is played by name.
      if (state.normalizedTime >= 1.0f
          && state.IsName("UIBreakMore")) {
        UiGame.Play(state.shortNameHash, 0, 0);
      } else {
        UiGame.Play("UIBreakMore");
      }

      SecondBallKillAll();
      LineManager.Instance.ChangeStatusExtra();
      StageManager.RecoverBlocks(InvokeAtack, Combo);
    }

    protected override void InvokeAtack(int combo, Vector3 position) {
      // Each call spawns the damage effect at position and counts one block; the Kakoisan Damage
      // animation restarts from 0 when the effect's callback fires.
      var obj = UnityEngine.Object.Instantiate(DamegeEffectPrefab, position, Quaternion.identity);
      var bezier = obj.GetComponentInChildren<HommingBezier>();
      bezier.Callback = () => { KakoisanAnim.Play("Damage", 0, 0); };
      _blockNum++;
    }

    protected override void ViewGuide(int viewTime) {
      // Shows AoriPanel and switches to BGM004 after the base guide handling.
      base.ViewGuide(viewTime);
      AoriPanel.SetActive(true);
      SoundManager.Instance.PlayBGM("BGM004", 0.9f);
    }

    public bool CanPose() {
      // True only in Do, so pausing is refused during Ready, Start, Rest, Clear and every later
      // phase.
      return _dailyStatus == GameDailyStatus.Do;
    }
  }
}
