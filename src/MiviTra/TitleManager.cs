/*
 * Runs the title screen as a small state machine. Setup loads the Title scene and the player's
 * save data, and each Execute call acts on the current TitleStatus. Init waits for the scene,
 * starts BGM001 and moves to Do. Do and Extra wait until ChangeStatusEnd or ChangeStatus changes
 * the state. End hands control to the opening demo on the first run, or to the select screen
 * otherwise.
 */
using UnityEngine.SceneManagement;

namespace MiviTra
{
    public class TitleManager : IStateManager
    {
        public enum TitleStatus
        {
            Init,
            Do,
            End,
            Extra,
            OutOfStatus
        }

        private TitleStatus _titleStatus;

        public void Setup()
        {
            SceneManager.LoadScene("Title");
            _titleStatus = TitleStatus.Init;
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SetUp();
        }

        public void Execute()
        {
            switch (_titleStatus)
            {
                case TitleStatus.Init:
                    // LoadScene completes on a later frame, so Init keeps checking until the Title
                    // scene reports that it is loaded.
                    if (SceneManager.GetSceneByName("Title").isLoaded)
                    {
                        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("BGM001", 0.9f);
                        _titleStatus = TitleStatus.Do;
                    }
                    break;

                case TitleStatus.Do:
                    break;

                case TitleStatus.End:
                    // ViewOpeningDemo saves the seen flag first, so later runs skip the demo.
                    // NextStatus tells GameManager to go to Select once the demo ends.
                    if (!SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.SeeOpningDemo)
                    {
                        SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.ViewOpeningDemo();
                        SingletonMonoBehaviour<GameManager>.Instance.NextStatus = GameManager.GameStatus.Select;
                        SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.OpeningDemo);
                    }
                    else
                        SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Select);
                    break;

                case TitleStatus.Extra:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public void Tidy()
        {

        }

        /// <summary>
        /// Moves to End; the next Execute call then leaves the title screen.
        /// </summary>
        public void ChangeStatusEnd()
        {
            _titleStatus = TitleStatus.End;
        }

        public void ChangeStatus(TitleStatus status)
        {
            _titleStatus = status;
        }
    }
}
