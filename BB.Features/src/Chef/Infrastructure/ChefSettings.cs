/*
 * Gathers chef settings from two sources. Values from dynamic config are read once in the
 * constructor, each with a fallback default. Feature flags are queried again on every property
 * read, so a flag change shows up without rebuilding the object. It also holds one tooltip show
 * counter for the lobby pantry pass, created empty with the settings.
 */
using BB.Features.FeatureFlags;
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Chef.Infrastructure
{
    public class ChefSettings
    {
        internal const string LeaderBoardFeature = "chef_leader_board_enabled";
        internal const string GardenFeature = "chef_garden_enabled";
        internal const string HelpFriendsFeature = "chef_help_friends_enabled";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public readonly ChefTooltipsShowsCounter LobbyPantryPassTooltipsShowsCounter;
        public readonly bool OpenInsteadOfMap;
        public bool ChefLeaderBoardEnabled => _featureFlagsFacade.IsFeatureEnabled(LeaderBoardFeature);
        public bool ChefGardenEnabled => _featureFlagsFacade.IsFeatureEnabled(GardenFeature);
        public bool HelpFriendsEnabled => _featureFlagsFacade.IsFeatureEnabled(HelpFriendsFeature);
        public readonly int FriendsPageSize;

        public ChefSettings(IDynamicConfig dynamicConfig, IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;

            LobbyPantryPassTooltipsShowsCounter = new ChefTooltipsShowsCounter();

            // The chef screen opening in place of the map falls back to true, and the friends list
            // page size falls back to 300.
            OpenInsteadOfMap = DynamicConfigExtensions.GetOrDefault(dynamicConfig, "game:open_chef_instead_of_map", true);
            FriendsPageSize = DynamicConfigExtensions.GetOrDefault(dynamicConfig, "chef:ingredients_gifting:friends_list_page_size", 300);
        }
    }
}
