using System;

namespace MiviTra
{
    /// <summary>
    /// Bonus multipliers of a round; combos count only up to MiviTraConst.Combo.Max. They are exact in
    /// decimal, so the result shows 1.7 and a product such as 110 x 1.5 x 1.4 truncates to 231.
    /// </summary>
    public static class MiviTraUtil
    {
        /// <summary>
        /// 1 for the first hit, +0.25 per further combo, e.g. combo 3 gives 1.5; never below 1.
        /// </summary>
        public static decimal DamegeBonus(int combo)
        {
            return Math.Max(1, 1 + (Math.Min(combo, MiviTraConst.Combo.Max) - 1) / 4m);
        }

        public static decimal MoneyBonus(int maxCombo)
        {
            return 1 + Math.Min(maxCombo, MiviTraConst.Combo.Max) / 10m;
        }

        public static decimal TimeBonus(int timeLeft)
        {
            return 1 + timeLeft / 100m;
        }

        public static int AdvertisementBonus(int fightMoney)
        {
            return fightMoney;
        }
    }
}
