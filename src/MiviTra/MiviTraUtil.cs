using System;

namespace MiviTra
{
    /// <summary>
    /// Bonus multipliers of a round; combos count only up to MiviTraConst.Combo.Max.
    /// </summary>
    public static class MiviTraUtil
    {
        /// <summary>
        /// 1 for the first hit, +0.25 per further combo, e.g. combo 3 gives 1.5; never below 1.
        /// </summary>
        public static double DamegeBonus(int combo)
        {
            return Math.Max(1, 1 + 0.25 * (Math.Min(combo, MiviTraConst.Combo.Max) - 1));
        }

        public static double MoneyBonus(int maxCombo)
        {
            return 1 + 0.1 * Math.Min(maxCombo, MiviTraConst.Combo.Max);
        }

        public static double TimeBonus(int timeLeft)
        {
            return 1 + timeLeft / 100.0;
        }

        public static int AdvertisementBonus(int fightMoney)
        {
            return fightMoney;
        }
    }
}
