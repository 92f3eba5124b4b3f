namespace MiviTra
{
    /// <summary>
    /// One screen of the game. GameManager calls Setup once when the screen starts, Execute every
    /// frame while it is current, and Tidy when it hands over to the next screen.
    /// </summary>
    public interface IStateManager
    {
        void Setup();

        void Execute();

        void Tidy();

        /// <summary>
        /// Asks the screen to end; the screen chooses where to go next.
        /// </summary>
        void ChangeStatusEnd();
    }
}
