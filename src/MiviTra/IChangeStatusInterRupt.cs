namespace MiviTra
{
    /// <summary>
    /// A play screen that can be left for the selection screen in the middle of a round.
    /// </summary>
    public interface IChangeStatusInterRupt
    {
        void ChangeStatusInterRupt();
    }
}
