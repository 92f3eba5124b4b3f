/*
 * Game-over buttons that pass control to the current state manager: Select starts its interrupt
 * transition and Retry its init transition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MiviTra
{
	public class GameOverWindow : UIBehaviour
	{
		public void OnSelectButton()
		{
            // The cast throws InvalidCastException if the current state manager lacks this
            // interface.
            IChangeStatusInterRupt stateManager = (IChangeStatusInterRupt)SingletonMonoBehaviour<GameManager>.Instance.CrrentStateManager;
            stateManager.ChangeStatusInterRupt();
		}

		public void OnReTryButton()
		{
            IChangeStatusInit stateManager = (IChangeStatusInit)SingletonMonoBehaviour<GameManager>.Instance.CrrentStateManager;
            stateManager.ChangeStatusInit();
		}
	}
}
