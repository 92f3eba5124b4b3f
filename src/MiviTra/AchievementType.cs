/*
 * Declares the six achievement kinds, covering missions, daily rounds and the shop.
 */
namespace MiviTra
{
    public enum AchievementType
    {
        MissionAllSingle,
        MissionAllMulti,
        DailySingle,
        DailyAll,
        ShopInfo,
        ShopAvatar
    }
}
