/*
 * Declares the two game modes, Mission and Daily.
 */
namespace MiviTra
{
    public enum GameMode
    {
        Mission,
        Daily
    }
}
