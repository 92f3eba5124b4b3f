/*
 * Loads the opening demo scene and its BGM on Setup and does no work per frame. ChangeStatusEnd
 * hands control to whichever task GameManager.NextStatus names.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MiviTra
{
    public class OpeningDemoManager : IStateManager
    {
        
        /// <summary>
        /// 場を初期化します
        /// </summary>
        public void Setup()
        {

            // With the default mode, LoadScene replaces the loaded scenes with OpeningDemo; it is
            // called here without first checking whether that scene is already loaded.
            SceneManager.LoadScene("OpeningDemo");
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("BGM001",0.9f);
        }
        /// <summary>
        /// フレーム毎に動作処理を行います
        /// </summary>
        public void Execute()
        {
            

        }

        public void Tidy()
        {

            
        }

        public void ChangeStatusEnd()
        { 
            SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(SingletonMonoBehaviour<GameManager>.Instance.NextStatus);
        }
    }
}
