/*
 * Builds each login rewards asset path by joining the same bundle folder with a file name. For
 * example, GetLoginRewardsConfigPath returns dynamic/features/popups/login_reward/config.json.
 */
namespace BB.Features.LoginRewards.Infra
{
    internal class LoginRewardsResourcesPathResolver : ILoginRewardsResourcesPathResolver
    {
        public string GetLoginRewardsViewPath()
        {
            return CombinePath("dynamic/features/popups/login_reward", "scene.object");
        }

        public string GetLoginRewardsCreditPath()
        {
            return CombinePath("dynamic/features/popups/login_reward", "credit.object");
        }

        public string GetLoginRewardsCreditStarsPath()
        {
            return CombinePath("dynamic/features/popups/login_reward", "blue_stars.object");
        }

        public string GetLoginRewardsPowerupPath()
        {
            return CombinePath("dynamic/features/popups/login_reward", "powerup.object");
        }

        public string GetLoginRewardsPowerupStarsPath()
        {
            return CombinePath("dynamic/features/popups/login_reward", "yellow_stars.object");
        }

        public string GetLoginRewardsConfigPath()
        {
            return CombinePath("dynamic/features/popups/login_reward", "config.json");
        }

        /// <summary>
        /// Joins with plain string interpolation and a single slash, without normalising. A
        /// trailing slash on bundleId or a leading slash on objectName would give a doubled slash.
        /// </summary>
        private static string CombinePath(string bundleId, string objectName)
        {
            return $"{bundleId}/{objectName}";
        }
    }
}
