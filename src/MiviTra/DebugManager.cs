/*
 * Loads the Debug scene on Setup; the other state methods do nothing.
 */
using UnityEngine.SceneManagement;

namespace MiviTra {
  public class DebugManager : IStateManager {
    public void Setup() {
      SceneManager.LoadScene("Debug");
    }

    public void Execute() {
    }

    public void Tidy() {

    }

    public void ChangeStatusEnd() {
    }
  }
}
