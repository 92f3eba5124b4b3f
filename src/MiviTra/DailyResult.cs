namespace MiviTra
{
    /// <summary>
    /// A finished daily round; Gold may be negative when ring-outs outweigh the rest.
    /// </summary>
    public class DailyResult
    {
        public int BeatNum;
        public int KakoOutNum;
        public int BlockNum;
        public int MaxCombo;
        public int Gold;
    }
}
