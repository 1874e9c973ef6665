/*
 * Supplies fixed Christmas decoration paths for the featured dock, the city achievement and the
 * map. Decoration is allowed only while the Christmas config is available and enabled. When it is
 * not, or for any other place, the method returns false with a null path, so the path finder moves
 * on to the next resolver.
 */
using BB.Features.FeaturedSystem;

namespace BB.Features.Decoration.Christmas
{
    internal class ChristmasViewDecoratorPathResolver : ILobbyViewDecoratorPathResolver
    {
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;

        /// <summary>
        /// Evaluated on each access, so a change in the config takes effect without rebuilding the
        /// resolver.
        /// </summary>
        private bool CanDecorate => _featuredSystemGameConfigs.ChristmasDecorationConfig.IsAvailable
                                    && _featuredSystemGameConfigs.ChristmasDecorationConfig.Config.enabled;

        public ChristmasViewDecoratorPathResolver(IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        public bool TryResolveViewPath(DecorationPlace place, out string path)
        {
            if (CanDecorate)
            {
                switch (place)
                {
                    case DecorationPlace.FeaturedDock:
                        path = "dynamic/features/decoration/christmas/featured_dock.object";
                        return true;

                    case DecorationPlace.CityAchievement:
                        path = "dynamic/features/decoration/christmas/achievement.object";
                        return true;

                    case DecorationPlace.Map:
                        path = "dynamic/features/decoration/christmas/map.object";
                        return true;
                }
            }

            path = null;
            return false;
        }
    }
}
