/*
 * Shop entry for an owned avatar, shown with either a purchased stamp or an equipped stamp. After
 * UpdateStamp, exactly one of the two is active.
 */
using UnityEngine;

namespace MiviTra
{
    public class PurchasedAvatarItem : ShopItem, IPurchasedAvatarItem
    {
        [SerializeField]
        private GameObject purchasedObj;
        [SerializeField]
        private GameObject equipedObj;

        public void UpdateStamp(bool isEquiped)
        {
            if (isEquiped)
            {
                this.purchasedObj.SetActive(false);
                this.equipedObj.SetActive(true);
            }
            else
            {
                this.purchasedObj.SetActive(true);
                this.equipedObj.SetActive(false);
            }
        }
    }
}
