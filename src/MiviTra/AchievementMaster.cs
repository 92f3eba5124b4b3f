/*
 * Holds one achievement's definition: its type, value, related battle, and the identifiers used by
 * each platform service.
 */
using System;

namespace MiviTra
{
	public class AchievementMaster
	{
		public int Id;
		
		public AchievementType Type;

		public int Value;

		public int BattleId;
		
		public string GooglePlayAchievementId;

		public string GameCenterAchievementId;
	}
}
