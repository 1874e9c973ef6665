/*
 * Builds asset path strings for the freebies store feature from a skin name, with no state. Tile
 * and tooltip paths sit under a per-skin tiles folder. The five reward and VIP animation view
 * paths all extend the per-skin folder from GetFreebiesCollectRewardAnimationPath, each adding a
 * fixed file name. The fireworks particles path is the same for every call.
 */
namespace BB.Features.Store.Extensions.Freebies.Common
{
    internal class FreebiesPathResolver : IFreebiesPathResolver
    {
        public string GetFreebieTileViewPath(string skin)
        {
            return $"dynamic/features/store/freebies/tiles/{skin}/tile.object";
        }

        /// <summary>
        /// Shared base folder for the animation view paths below. For example, skin "blue" gives
        /// .../collect_rewards_animations/blue, so the reward animation view becomes
        /// .../collect_rewards_animations/blue/reward_animation.object.
        /// </summary>
        public string GetFreebiesCollectRewardAnimationPath(string skin)
        {
            return $"dynamic/features/store/freebies/collect_rewards_animations/{skin}";
        }
        
        public string GetFreebiesCollectRewardAnimationViewPath(string skin)
        {
            return GetFreebiesCollectRewardAnimationPath(skin) + "/reward_animation.object";
        }

        public string GetFreebiesRewardBoxAnimationViewPath(string skin)
        {
            return GetFreebiesCollectRewardAnimationPath(skin) + "/orange_box.object";
        }

        public string GetFreebiesVipIconAnimationViewPath(string skin)
        {
            return GetFreebiesCollectRewardAnimationPath(skin) + "/vip_icon.object";
        }

        public string GetFreebiesVipIconOverlayViewPath(string skin)
        {
            return GetFreebiesCollectRewardAnimationPath(skin) + "/store_vip_overlay.object";
        }

        public string GetFreebiesVipIconParticlesViewPath(string skin)
        {
            return GetFreebiesCollectRewardAnimationPath(skin) + "/fly_instance.object";
        }

        public string GetFreebiesRewardBoxParticlesViewPath()
        {
            // We don't need the skin, but just to keep the interface unified, we will pass the default one
            return "dynamic/features/store/freebies/fireworks_particles/" + "fireworks_color_option_1" + ".object";
        }

        /// <summary>
        /// Lives in the same per-skin tiles folder as the tile view, next to tile.object.
        /// </summary>
        public string GetFreebiesTutorialTooltipViewPath(string skin)
        {
            return $"dynamic/features/store/freebies/tiles/{skin}/tile_tooltip.object";
        }
    }
}
