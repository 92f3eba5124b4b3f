/*
 * Plain data object for one mission entry, keyed by battle, stage and serial, with clear and new
 * flags.
 */
namespace MiviTra {
    public class MissionViewModel {
        public enum MissionType { Missoin }
        public int BattleId;
        public int StageId;
        public int Serial;
        public MissionType Type;
        public string Desc;
        public bool IsClear;

        public bool IsNew;
    }
}
