using System.Collections.Generic;

namespace MiviTra
{
    /// <summary>
    /// A finished mission round: Mission holds one entry per mission of the stage, evaluated on
    /// this round only.
    /// </summary>
    public class MissionModeResult
    {
        public int BattleId;
        public int StageId;
        public int TimeLeft;
        public int MaxCombo;
        public int KakoiSanLife;
        public int Gold;
        public List<UserMissonHistory> Mission;
    }
}
