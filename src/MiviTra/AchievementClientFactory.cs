/*
 * Builds the achievement client; every call returns a new Android-backed instance.
 */
namespace MiviTra
{
	public class AchievementClientFactory
	{
		public static IAchievementClient Create()
		{
			return new AndroidAchievementClient();
		}
	}
}
