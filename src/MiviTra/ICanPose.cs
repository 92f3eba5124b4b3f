namespace MiviTra
{
    /// <summary>
    /// A play screen that tells whether the pause window may open now.
    /// </summary>
    public interface ICanPose
    {
        bool CanPose();
    }
}
