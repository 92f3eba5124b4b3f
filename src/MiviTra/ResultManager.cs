namespace MiviTra
{
    /// <summary>
    /// Kept across scenes: the current selection, the running combo and the last round's result,
    /// with the player's save data.
    /// </summary>
    public class ResultManager : SingletonMonoBehaviour<ResultManager>
    {
        public MiviTraContext MiviTraContext = new MiviTraContext();
        public int CurrentBattleId = 1;
        public int CurrentStageId = 1;
        public GameMode CurrentGameMode;
        public int CurrentCombo;
        public int CurrentMaxCombo;
        public MissionModeResult CurrentMissionModeResult;
        public DailyResult CurrentDailyResult;

        private MiviTraUser _miviTraUser;

        /// <summary>
        /// Built and loaded on first use, so the save files are read only when needed.
        /// </summary>
        public MiviTraUser MiviTraUser
        {
            get
            {
                if (_miviTraUser == null)
                {
                    _miviTraUser = new MiviTraUser(MiviTraContext);
                    _miviTraUser.SetUp();
                }
                return _miviTraUser;
            }
        }

        public void Awake()
        {
            if (this != Instance)
            {
                Destroy(this);
                return;
            }
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// timeLeft and timeLimit are in seconds; the missions are judged on the time used.
        /// </summary>
        public void SetMissionResult(int battleId, int stageId, bool isClear, int timeLeft, int timeLimit, int lifeMax,
            int maxCombo, bool isRingOut)
        {
            var userMission = new UserMission(battleId, stageId, isClear, timeLimit - timeLeft, maxCombo, isRingOut);
            CurrentMissionModeResult = new MissionModeResult
            {
                BattleId = battleId,
                StageId = stageId,
                TimeLeft = timeLeft,
                MaxCombo = maxCombo,
                KakoiSanLife = lifeMax,
                Gold = (int) (lifeMax * MiviTraConst.Money.Mission * MiviTraUtil.MoneyBonus(maxCombo) *
                              MiviTraUtil.TimeBonus(timeLeft)),
                Mission = MissionManager.Evaluate(userMission)
            };
            MiviTraUser.CalculationRyo(CurrentMissionModeResult.Gold);
        }

        public void SetDailyResult(int beatNum, int kakoOutNum, int blockNum, int maxCombo)
        {
            CurrentDailyResult = new DailyResult
            {
                BeatNum = beatNum,
                KakoOutNum = kakoOutNum,
                BlockNum = blockNum,
                MaxCombo = maxCombo,
                Gold = (int) (blockNum * MiviTraConst.Money.Daily * MiviTraUtil.MoneyBonus(maxCombo)) +
                       beatNum * MiviTraConst.Money.OneBeetKakoiSan + kakoOutNum * MiviTraConst.Money.OneRingOut
            };
            MiviTraUser.CalculationRyo(CurrentDailyResult.Gold);
        }
    }
}
