/*
 * Base shop entry that holds left and right arrow objects and a purchase animator.
 * PurchasedAnimatoin plays the ShopPurchasedOpen state, and UnBreakable reports false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MiviTra
{
    public class ShopItem : MonoBehaviour, IShopItem
    {
        [SerializeField]
        private GameObject leftArrow;
        public GameObject LeftArrow
        {
            get { return leftArrow; }
            set { leftArrow = value; }
        }
        [SerializeField]
        private GameObject rightArrow;
        public GameObject RightArrow
        {
            get { return rightArrow; }
            // RightArrow can be set only inside this class, while LeftArrow can be set from
            // anywhere.
            private set { rightArrow = value; }
        }
        [SerializeField]
        private Animator purchasedAnimator;

        public bool UnBreakable()
        {
            return false;
        }

        public void PurchasedAnimatoin()
        {
            this.purchasedAnimator.Play("ShopPurchasedOpen");
        }
    }
}
