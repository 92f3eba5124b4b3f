/*
 * Options screen for the BGM, sound-effect and guide settings. Start disables the button that
 * matches each setting's current state, so only the opposite choice can be pressed. The handlers
 * pass the chosen state to SoundManager or to the user's guide-off flag. The handlers do not
 * update the buttons' interactable states.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MiviTra
{
	public class OptionWindow : MonoBehaviour 
	{
		[SerializeField]
		private UnityEngine.UI.Button bgmOnButton;
		[SerializeField]
		private Button bgmOffButton;
		[SerializeField]
		private Button SeOnButton;
		[SerializeField]
		private Button SeOffButton;
		[SerializeField]
        private Button GuideOnButton;
        [SerializeField]
        private Button GuideOffButton;

		public void Start()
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

            // Guide works the other way round from sound: when the guide is off, the On button is
            // the one left pressable.
            bool isGuideOff = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.IsGuideOff;
            if (isGuideOff)
            {
                this.GuideOnButton.interactable = true;
                this.GuideOffButton.interactable = false;
            }
            else
            {
                this.GuideOnButton.interactable = false;
                this.GuideOffButton.interactable = true;
            }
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

        public void OnGuideOff(bool isOn)
        {
            // isOn is passed straight through as the guide-off value, so the button wired with
            // true turns the guide off.
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.GuideOff(isOn);
        }

	}
}
