namespace MiviTra
{
    /// <summary>
    /// A ball that BlockManager can take out of play while blocks come back, and return afterwards.
    /// </summary>
    public interface IBallPoolReserver
    {
        void Reserve();
        void CanReturn();
        void Return();
    }
}
