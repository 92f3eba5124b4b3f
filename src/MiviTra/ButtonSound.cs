/*
 * Gives UI buttons three sound handlers, each playing one fixed clip through the shared
 * SoundManager: SE002 for enter, SE003 for back and SE001 for large enter.
 */
using UnityEngine;

namespace MiviTra
{
    public class ButtonSound : MonoBehaviour
    {

        public void OnEnterButtonSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE002");
        }

        public void OnBackButtonSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE003");
        }

        public void OnLargeEnterButtonSound()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE001");
        }
    }
}
