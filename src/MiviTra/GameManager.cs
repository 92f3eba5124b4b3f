using System;
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// The start of the game and its screen switch. It is kept across scenes; each screen is an
    /// IStateManager that runs every frame until ChangeTask hands over to the next one.
    /// </summary>
    public class GameManager : SingletonMonoBehaviour<GameManager>
    {
        public enum GameStatus
        {
            Signature,
            Title,
            OpeningDemo,
            Select,
            GameMission,
            GameDaily,
            MissionResult,
            DailyResult,
            Shop,
            Debug
        }

        /// <summary>
        /// The page the selection screen opens on when it is entered from a result screen.
        /// </summary>
        public enum SelecSceneMode
        {
            SelectBattle,
            SelectKakoiSan,
            SelectStage,
            SelectDaily
        }

        /// <summary>
        /// The first screen; a development scene can start at Debug.
        /// </summary>
        [SerializeField]
        private GameStatus firstStatus = GameStatus.Signature;

        public IStateManager CrrentStateManager = new NullGameManager();

        /// <summary>
        /// Where the opening demo goes when it ends.
        /// </summary>
        public GameStatus NextStatus;

        public SelecSceneMode SelecMode;

        public GameStatus CurrentStatus { get; private set; }

        /// <summary>
        /// The screen left by the last ChangeTask.
        /// </summary>
        public GameStatus LastStatus { get; private set; }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            ChangeTask(firstStatus);
        }

        private void Update()
        {
            CrrentStateManager.Execute();
        }

        /// <summary>
        /// Several screens call this every frame until their scene changes, so a repeat of the
        /// current status does nothing.
        /// </summary>
        public void ChangeTask(GameStatus status)
        {
            if (status == CurrentStatus && !(CrrentStateManager is NullGameManager))
            {
                return;
            }

            CrrentStateManager.Tidy();
            LastStatus = CurrentStatus;
            CurrentStatus = status;
            CrrentStateManager = CreateStateManager(status);
            CrrentStateManager.Setup();
        }

        private static IStateManager CreateStateManager(GameStatus status)
        {
            switch (status)
            {
                case GameStatus.Signature:
                    return new SignatureManager();
                case GameStatus.Title:
                    return new TitleManager();
                case GameStatus.OpeningDemo:
                    return new OpeningDemoManager();
                case GameStatus.Select:
                    return new SelectManager();
                case GameStatus.GameMission:
                    return new MissionModeManager();
                case GameStatus.GameDaily:
                    return new DailyModeManager();
                case GameStatus.MissionResult:
                    return new GameResultManager();
                case GameStatus.DailyResult:
                    return new DailyResultManager();
                case GameStatus.Shop:
                    return new ShopManager();
                case GameStatus.Debug:
                    return new DebugManager();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
