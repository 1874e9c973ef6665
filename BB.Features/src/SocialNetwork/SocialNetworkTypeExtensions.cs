/*
 * Maps a social network type to an invite channel type: Facebook maps to Facebook, and every other
 * value falls to Other.
 */
using BB.Features.LinkTrackerService;
using BB.SocialNetwork;

namespace BB.Features.SocialNetwork
{
    internal static class SocialNetworkTypeExtensions
    {
        public static InviteChannelType ToInviteChannelType(this SocialNetworkType @this)
        {
            switch (@this)
            {
                case SocialNetworkType.Facebook:
                    return InviteChannelType.Facebook;
                default:
                    return InviteChannelType.Other;
            }
        }
    }
}
