namespace MiviTra
{
    /// <summary>
    /// A play screen that can restart its round (retry from the pause and game-over windows).
    /// </summary>
    public interface IChangeStatusInit
    {
        void ChangeStatusInit();
    }
}
