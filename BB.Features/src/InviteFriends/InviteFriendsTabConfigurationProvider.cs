/*
 * Registers a tab configuration for each of the three invite popup tabs, each built with the same
 * true flag, for the multi-tab controller base.
 */
using BB.Controllers.MultiTab;

namespace BB.Features.InviteFriends
{
    public class InviteFriendsTabConfigurationProvider : TabConfigrationsProviderBase<InvitePopupTab>
    {
        public InviteFriendsTabConfigurationProvider()
        {
            AddConfiguration(InvitePopupTab.InviteFriendsTab, new TabConfiguration(true));
            AddConfiguration(InvitePopupTab.RallyFriendsTab, new TabConfiguration(true));
            AddConfiguration(InvitePopupTab.SearchFriendsTab, new TabConfiguration(true));
        }
    }
}
