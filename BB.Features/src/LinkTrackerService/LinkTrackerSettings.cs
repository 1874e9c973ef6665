/*
 * Reads the link tracker's enabled flag and the default invite-friends link from dynamic config
 * under the link_tracker keys, once, when the settings object is constructed.
 */
using DynamicConfig;

namespace BB.Features.LinkTrackerService
{
    internal class LinkTrackerSettings : ILinkTrackerSettings
    {
        public LinkTrackerSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("link_tracker:enabled");
            DefaultInviteFriendsLink = dynamicConfig.Get<string>("link_tracker:default_invite_friends_link");
        }

        public bool Enabled { get; }
        public string DefaultInviteFriendsLink { get; }
    }
}
