namespace MiviTra
{
    /// <summary>
    /// A bought avatar card that shows whether it is the one equipped.
    /// </summary>
    public interface IPurchasedAvatarItem
    {
        void UpdateStamp(bool isEquiped);
    }
}
