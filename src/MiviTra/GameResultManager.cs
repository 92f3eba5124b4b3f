/*
 * Drives the result screen. Setup loads the Result scene, stops the background music and plays
 * SE030. Execute waits until the scene is loaded and that sound has finished, then starts BGM001
 * and idles in Do. ChangeStatusEnd sets End, which switches the game to the Title task.
 */
using System;
using UnityEngine.SceneManagement;

namespace MiviTra {
  public class GameResultManager : IStateManager {

    public enum GameResultStatus {
      Init,
      Do,
      End,
      Extra,
      OutOfStatus
    }

    GameResultStatus _gameResultStatus;

    public void Setup() {
      SceneManager.LoadScene("Result");
      _gameResultStatus = GameResultStatus.Init;
      SoundManager.Instance.AttachBGMSource.Stop();
      SoundManager.Instance.PlaySE("SE030", 0.0f);
    }

    public void Execute() {
      switch (_gameResultStatus) {
        case GameResultStatus.Init:
          var scene = SceneManager.GetSceneByName("Result");
          // Both conditions must hold, so BGM001 starts only once AttachSESource has stopped
          // playing.
          if (scene.isLoaded && !SoundManager.Instance.AttachSESource.isPlaying) {
            SoundManager.Instance.PlayBGM("BGM001", 0.9f);
            _gameResultStatus = GameResultStatus.Do;
          }
          break;

        case GameResultStatus.Do:
          break;

        case GameResultStatus.End:
          GameManager.Instance.ChangeTask(GameManager.GameStatus.Title);
          break;

        case GameResultStatus.Extra:
          break;

        case GameResultStatus.OutOfStatus:
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    public void Tidy() {
    }

    public void ChangeStatusEnd() {
      _gameResultStatus = GameResultStatus.End;
    }
  }
}
