/*
 * Plain data record of a user's result on one stage of one battle.
 */
namespace MiviTra {
    public class UserMission
    {
        public int BattleId;
        public int StageId;
        public bool IsClear;
        public int ComboMax;
        public int UserTime;

        public bool IsRingOut;

        /// <summary>
        /// Takes userTime before comboMax, the reverse of the field order.
        /// </summary>
        public UserMission (int battleId, int stageId, bool isClear, int userTime, int comboMax, bool isRingOut) 
        {
            BattleId = battleId;
            StageId = stageId;
            IsClear = isClear;
            UserTime = userTime;
            ComboMax = comboMax;
            IsRingOut = isRingOut ;
        }
    }
}
