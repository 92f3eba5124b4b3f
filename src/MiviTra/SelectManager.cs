/*
 * Drives the selection screen. Setup loads the Select scene if needed, and Execute waits for the
 * load before playing BGM and calling Init, then idles in Do until ChangeStatusEnd sets End. End
 * starts the game task chosen by ResultManager.CurrentGameMode. Init brings back the sub-screen
 * the player last used when arriving from a result task.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiviTra
{
    public class SelectManager : IStateManager
    {
        public enum SelectStatus { Init, Do ,End,Extra ,OutOfStatus}
        private SelectStatus _selectStatus;

        private SelectControll _selectControll;
        
        /// <summary>
        /// 場を初期化します
        /// </summary>
        public void Setup()
        {


            if (!SceneManager.GetSceneByName("Select").isLoaded)
            {
           
                SceneManager.LoadScene("Select");
            }
            _selectStatus = SelectStatus.Init;
        }
        /// <summary>
        /// フレーム毎に動作処理を行います
        /// </summary>
        public void Execute()
        {
            switch (_selectStatus)
            {

                case SelectStatus.Init:
                    //選択画面の読み込み

                    if(SceneManager.GetSceneByName("Select").isLoaded){
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("BGM001",0.9f);
                        Init();
                        _selectStatus = SelectStatus.Do;
                    }
                    break;
                case SelectStatus.Do:
                    break;
                case SelectStatus.End:

                    //画面読み込み完了
                    switch (SingletonMonoBehaviour<ResultManager>.Instance.CurrentGameMode)
                    {
                    case GameMode.Mission:
                      // Mission and Daily map to their game tasks, and any other mode throws.
                      SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.GameMission);
                        break;
                        case GameMode.Daily:
                            SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.GameDaily);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    
                    break;
                
                case SelectStatus.Extra:
                    //スクロールとか
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Init()
        {
            _selectControll = GameObject.Find("SelectController").GetComponent<SelectControll>();

            //どこから呼ばれたか
            if (SingletonMonoBehaviour<GameManager>.Instance.LastStatus == GameManager.GameStatus.MissionResult ||
                SingletonMonoBehaviour<GameManager>.Instance.LastStatus == GameManager.GameStatus.DailyResult)
            {
                switch (SingletonMonoBehaviour<GameManager>.Instance.SelecMode)
                {
                    case GameManager.SelecSceneMode.SelectDaily:
                        _selectControll.GoToSelect4();
                        break;
                    case GameManager.SelecSceneMode.SelectBattle:
                        // SelectBattle calls no navigation, so the screen stays as loaded.
                        break;
                    case GameManager.SelecSceneMode.SelectKakoiSan:
                        _selectControll.GoToSelect2();
                        break;
                    case GameManager.SelecSceneMode.SelectStage:
                        _selectControll.GoToSelect3();
                        // Stage selection also calls StageScroll after moving to that screen.
                        _selectControll.StageScroll();
                        break;
                default:
                    throw new ArgumentOutOfRangeException();
                }
            }
            
            
        }


        public void Tidy()
        {
        }

        public void ChangeStatusEnd()
        {
            _selectStatus = SelectStatus.End;
        }
    }
}
