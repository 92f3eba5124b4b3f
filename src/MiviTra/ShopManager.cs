/*
 * Runs the shop screen. Setup prepares the user data, loads the Shop scene, reports two item types
 * to AchievementManager.BuyShop and starts at Init. Execute plays the BGM once, idles in Do, and
 * on End saves the user data before switching back to the Select task.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiviTra
{
    public class ShopManager : IStateManager
    {
        public enum ShopStatus
        {
            Init,
            Do,
            End,
            Extra,
            OutOfStatus,
            
        }

        private ShopStatus _shopStatus;

        public void Execute()
        {
            switch (_shopStatus)
            {
                case ShopStatus.Init:
                
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("BGM001",0.9f);
                    _shopStatus = ShopStatus.Do;
                    break;
                case ShopStatus.Do:
                    break;
                case ShopStatus.End:
                    //セーブ
                    
                    SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.Save();
                    // Saving runs before ChangeTask, so the user data is stored before the
                    // selection task takes over.
                    SingletonMonoBehaviour<GameManager>.Instance.ChangeTask(GameManager.GameStatus.Select);
                    break;
                case ShopStatus.Extra:
                    break;
                case ShopStatus.OutOfStatus:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
        }

        public void Setup()
        {
            SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SetUp();
            SceneManager.LoadScene("Shop");
            // Both BuyShop calls run on every Setup, whatever the player does in the shop.
            SingletonMonoBehaviour<AchievementManager>.Instance.BuyShop(ShopItemType.Avatar);
            SingletonMonoBehaviour<AchievementManager>.Instance.BuyShop(ShopItemType.KakoiSanInfomation);
            _shopStatus = ShopStatus.Init;
        }

        public void Tidy()
        {
           
        }

        public void ChangeStatusEnd()
        {
            _shopStatus = ShopStatus.End;
        }
    }
}
