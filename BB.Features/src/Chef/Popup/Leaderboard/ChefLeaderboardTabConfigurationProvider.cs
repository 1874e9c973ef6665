/*
 * Registers a TabConfiguration with the flags true, false, false for each of the four tab keys,
 * Unknown included. The tabs controller passes a new instance of this provider to its base class.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderboardTabConfigurationProvider : TabConfigrationsProviderBase<ChefLeaderBoardTabType>
    {
        public ChefLeaderboardTabConfigurationProvider()
        {
            AddConfiguration(ChefLeaderBoardTabType.Unknown, new TabConfiguration(true, false, false));
            AddConfiguration(ChefLeaderBoardTabType.Global, new TabConfiguration(true, false, false));
            AddConfiguration(ChefLeaderBoardTabType.Friends, new TabConfiguration(true, false, false));
            AddConfiguration(ChefLeaderBoardTabType.ChefClass, new TabConfiguration(true, false, false));
        }
    }
}
