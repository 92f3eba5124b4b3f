/*
 * Pause window that freezes game time while enabled and sets the time scale back to 1 when
 * disabled. Start sets up the BGM and sound-effect buttons the same way the options screen does.
 * Select asks for confirmation in a Yes/No dialog, then interrupts the current state and closes
 * the window. Retry re-initialises the state right away.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

namespace MiviTra
{
	public class PoseWindow : UIBehaviour {
		[SerializeField]
		private UnityEngine.UI.Button bgmOnButton;
		[SerializeField]
		private UnityEngine.UI.Button bgmOffButton;
		[SerializeField]
		private UnityEngine.UI.Button SeOnButton;
		[SerializeField]
		private UnityEngine.UI.Button SeOffButton;

		protected override void OnEnable()
		{
			// A time scale of 0 makes Time.deltaTime 0 and stops physics, but Update methods still
			// run.
			Time.timeScale = 0;
			base.OnEnable();
		}

		protected override void Start()
		{
			if (SingletonMonoBehaviour<SoundManager>.Instance.IsPlayBGM())
			{
				this.bgmOnButton.interactable = false;
				this.bgmOffButton.interactable = true;
			} 
			else
			{
				this.bgmOnButton.interactable = true;
				this.bgmOffButton.interactable = false;
			}

		    if (SingletonMonoBehaviour<SoundManager>.Instance.IsPlaySE())
			{
				this.SeOnButton.interactable = false;
				this.SeOffButton.interactable = true;
			}
			else
			{
				this.SeOnButton.interactable = true;
				this.SeOffButton.interactable = false;
			}
		}

		protected override void OnDisable()
		{
			// Always sets 1, not the time scale in use before the window opened.
			Time.timeScale = 1;
			base.OnDisable();
		}

		public void OnSelectButton()
		{
            // An empty title makes the dialog hide its header.
            Dialog YesNoDialog = Dialog.DoModal(String.Empty, "選択画面に戻るかい？", Dialog.Mode.YesNo);
            if (YesNoDialog != null)
            {
                YesNoDialog.OnYesAsObservable().Subscribe(_ =>
                {
                    // Starts closing the dialog, switches state, then deactivates this window; the
                    // deactivation calls OnDisable, which resets the time scale to 1.
                    YesNoDialog.Dispose();
                    IChangeStatusInterRupt stateManager = (IChangeStatusInterRupt)SingletonMonoBehaviour<GameManager>.Instance.CrrentStateManager;
                    stateManager.ChangeStatusInterRupt();
                    this.gameObject.SetActive(false);
                }).AddTo(YesNoDialog);

                YesNoDialog.OnNoAsObservable().Subscribe(_ =>
                {
                    // No only closes the dialog and leaves the pause window open.
                    YesNoDialog.Dispose();
                }).AddTo(YesNoDialog);
            }
		}

		public void OnReTryButton()
		{
            IChangeStatusInit stateManager = (IChangeStatusInit)SingletonMonoBehaviour<GameManager>.Instance.CrrentStateManager;
            stateManager.ChangeStatusInit();
		}

		public void OnBgmButton(bool isOn)
		{
			if (isOn == false)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.BgmOff();
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.Instance.BgmOn();
			}
		}

		public void OnSeButton(bool isOn)
		{
			if (isOn == false)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.SeOff();
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.Instance.SeOn();
			}
		}

	}
}
