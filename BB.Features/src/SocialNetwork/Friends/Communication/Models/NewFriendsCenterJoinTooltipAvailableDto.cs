/*
 * Holds a single flag telling whether the tooltip is available.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    public class NewFriendsCenterJoinTooltipAvailableDto
    {
        public bool tooltipAvailable;
    }
}
