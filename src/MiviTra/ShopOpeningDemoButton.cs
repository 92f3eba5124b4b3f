/*
 * A fixed entry among the shop cards that starts the opening demo. UnBreakable returns true, so
 * ShopItemScrollController.ReBuild keeps it when it clears the cards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiviTra
{
    /// <summary>
    /// オープニングデモ再生用ボタン
    /// </summary>
    public class ShopOpeningDemoButton : MonoBehaviour, IShopItem
    {
        [SerializeField]
        private Button ShopOpeningDemo;

        private void Start()
        {
            ShopOpeningDemo.onClick.AddListener(() =>
            {
                // NextStatus is set before ChangeTask, so Shop is already stored when the demo
                // task starts.
                GameManager.Instance.NextStatus = GameManager.GameStatus.Shop;
                GameManager.Instance.ChangeTask(GameManager.GameStatus.OpeningDemo);
            });
        }

        /// <summary>
        /// 壊さないならTrue
        /// </summary>
        /// <returns></returns>
        public bool UnBreakable()
        {
            return true;
        }
    }
}
