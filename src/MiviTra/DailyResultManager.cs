/*
 * Drives the daily result screen. Setup loads the DailyResult scene, and Execute waits for it to
 * load before starting BGM001. Execute then idles in Do until ChangeStatusEnd sets End, after
 * which it switches the game to the Select task.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiviTra {
  public class DailyResultManager : IStateManager {
    public enum DailyResultStatus {
      Init,
      Do,
      End,
      Extra,
      OutOfStatus
    }

    /// <summary>
    /// Only ChangeStatusEnd moves it out of Do.
    /// </summary>
    DailyResultStatus _dailyResultStatus;

    public void Setup() {
      SceneManager.LoadScene("DailyResult");
      _dailyResultStatus = DailyResultStatus.Init;
    }

    public void Execute() {
      switch (_dailyResultStatus) {
        case DailyResultStatus.Init:
          var scene = SceneManager.GetSceneByName("DailyResult");
          if (scene.isLoaded) {
            SoundManager.Instance.PlayBGM("BGM001", 0.9f);
            _dailyResultStatus = DailyResultStatus.Do;
          }
          break;

        case DailyResultStatus.Do:
          break;

        case DailyResultStatus.End:
          // Runs on every Execute call for as long as the status stays End.
          GameManager.Instance.ChangeTask(GameManager.GameStatus.Select);
          break;

        case DailyResultStatus.Extra:
          break;

        case DailyResultStatus.OutOfStatus:
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    public void Tidy() {
    }

    public void ChangeStatusEnd() {
      _dailyResultStatus = DailyResultStatus.End;
    }
  }
}
