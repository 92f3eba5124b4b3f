/*
 * Plain data holder for one shop entry. It has public fields for id, type, name and description,
 * battle id and display order, prefab and image names, a Ryo amount, and purchased and selected
 * flags.
 */
using System;

namespace MiviTra
{
    public class ShopItemViewModel
    {
        public long Id;
        public ShopItemType Type;
        public String Name;
        public string Desc;
        public int BattleId;
        public int DisplayOrder;
        public string PrefabName;
        public long Ryo;
        public string ImageName;
        public bool IsPurchased;
        public bool IsSelect;
    }
}
