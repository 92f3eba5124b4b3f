namespace MiviTra
{
    /// <summary>
    /// A card in a shop list. ShopItemScrollController.ReBuild keeps the unbreakable ones.
    /// </summary>
    public interface IShopItem
    {
        bool UnBreakable();
    }
}
