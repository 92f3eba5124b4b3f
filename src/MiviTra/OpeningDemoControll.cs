using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MiviTra
{
    public class OpeningDemoControll : MonoBehaviour
    {
        [SerializeField]
        private SceneChanger SceneChanger;

        IStateManager _stateManager;
        /// <summary>
        /// Caches the state manager that Update later tells to end its status.
        /// </summary>
        public  void Awake()
        {
            _stateManager = SingletonMonoBehaviour<GameManager>.Instance.CrrentStateManager;

        }
        public void GetSet()
        {
           SceneChanger.SceneChangeStart();
        }

        private void Update()
        {
            // Polled every frame; once the transition started by GetSet finishes, the current
            // state is ended.
            if (SceneChanger.ChangeFlag)
                _stateManager.ChangeStatusEnd();
        }
    }
}
