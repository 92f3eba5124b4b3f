namespace MiviTra.Domain.Entity
{
    public static class SharedContext
    {
        /// <summary>
        /// Shop id passed when the basic ball pattern is chosen; it is not a shop item.
        /// </summary>
        public const long KAKODAMA_KEY = 0;
    }
}
