/*
 * Builds decoration paths from folder names held in the lobby decoration config rather than fixed
 * ones. Decoration needs the config to be available and enabled. Each place also needs its own
 * path in the config to be non-empty; otherwise the method returns false with a null path.
 */
using BB.Features.FeaturedSystem;

namespace BB.Features.Decoration.FeaturedSystemConfiguration
{
    internal class FeaturedSystemConfigViewDecoratorPathResolver : ILobbyViewDecoratorPathResolver
    {
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private LobbyDecorationConfig Config => _featuredSystemGameConfigs.LobbyDecorationConfig.Config;
        private bool CanDecorate => _featuredSystemGameConfigs.LobbyDecorationConfig.IsAvailable
                                    && _featuredSystemGameConfigs.LobbyDecorationConfig.Config.enabled;

        public FeaturedSystemConfigViewDecoratorPathResolver(IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        public bool TryResolveViewPath(DecorationPlace place, out string path)
        {
            if (CanDecorate)
            {
                switch (place)
                {
                    case DecorationPlace.FeaturedDock when Config.CanDecorateFeatureDock:
                        path = $"dynamic/features/decoration/{Config.FeaturedDockDecorationViewPath}/featured_dock.object";
                        return true;

                    case DecorationPlace.CityAchievement when Config.CanDecorateAchievement:
                        path = $"dynamic/features/decoration/{Config.AchievementDecorationViewPath}/achievement.object";
                        return true;

                    case DecorationPlace.Map when Config.CanDecorateMap:
                        // The config path is reduced to its file name without extension. A
                        // decoration_map_path of art/winter.prefab gives the folder winter and the
                        // path dynamic/features/decoration/winter/map.object.
                        path = $"dynamic/features/decoration/{Config.MapDecorationViewPath}/map.object";
                        return true;
                }
            }

            path = null;
            return false;
        }
    }
}
