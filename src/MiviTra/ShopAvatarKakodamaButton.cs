/*
 * Shop button that selects avatar 0 for the KAKODAMA_KEY slot. At Start it shows the equipped
 * stamp when the user's MyKakodama is 0. A click shows a popup, records the selection, clears the
 * stamp on every sibling avatar item and marks this button equipped. UnBreakable returns true
 * here, while ShopItem returns false.
 */
using System;
using UnityEngine;
using UniRx;

namespace MiviTra
{
    using MiviTra.Domain.Entity;

    public class ShopAvatarKakodamaButton : MonoBehaviour, IPurchasedAvatarItem, IShopItem
    {
        [SerializeField]
        private UnityEngine.UI.Button kakodamaButton;
        [SerializeField]
        private GameObject purchasedObj;
        [SerializeField]
        private GameObject equipedObj;

        // Use this for initialization
        private void Start()
        {
            long MyKakodama = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.UserInformation.MyKakodama;
            this.UpdateStamp(MyKakodama == 0);
            this.kakodamaButton.onClick.AddListener(() =>
            {
                Dialog popup = Dialog.DoModal(string.Empty, "「基本の柄」に変更したぜ", Dialog.Mode.Popup);
                if (popup != null)
                {
                    // The popup turns any tap into OK, and this subscription closes it.
                    popup.OnOkAsObservable().Subscribe(_ =>
                    {
                        popup.Dispose();
                    }).AddTo(popup);
                }

                SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.SelectAvatar(SharedContext.KAKODAMA_KEY, 0);
                // Searching from the parent includes this button too, so it is cleared with the
                // others and then marked equipped on the following line.
                IPurchasedAvatarItem[] avatarItems = this.transform.parent.GetComponentsInChildren<IPurchasedAvatarItem>();
                foreach (var avatarItem in avatarItems)
                {
                    avatarItem.UpdateStamp(false);
                }
                this.UpdateStamp(true);
            });
        }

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

        public bool UnBreakable()
        {
            return true;
        }
    }
}
