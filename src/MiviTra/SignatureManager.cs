/*
 * Shows the signature scene. Setup loads it, and Execute moves from Init to Do on the first call.
 * It then idles until ChangeStatusEnd sets End, which switches to the Title task.
 */
using System;
using UnityEngine.SceneManagement;

namespace MiviTra
{
    public class SignatureManager : IStateManager
    {
        public enum SignatureStatus { Init, Do ,End ,Extra,OutOfStatus,}
        private SignatureStatus _signatureStatus;

        /// <summary>
        /// 場を初期化します
        /// </summary>
        public void Setup()
        {
            SceneManager.LoadScene("Signature");
            // Init does not wait for the scene load, so Do is reached on the first Execute.
            _signatureStatus = SignatureStatus.Init;
        }
        /// <summary>
        /// フレーム毎に動作処理を行います
        /// </summary>
        public void Execute()
        {
            switch (_signatureStatus)
            {

                case SignatureStatus.Init:
                    //選択画面の読み込み

                    _signatureStatus = SignatureStatus.Do;
                    break;
                case SignatureStatus.Do:
                    break;
                case SignatureStatus.End:

                    //選択画面に戻る
                   SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Title);
                    break;
                
                case SignatureStatus.Extra:
                    //スクロールとか
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Tidy()
        {
        }

        public void ChangeStatusEnd()
        {
            _signatureStatus = SignatureStatus.End;
        }
    }
}
