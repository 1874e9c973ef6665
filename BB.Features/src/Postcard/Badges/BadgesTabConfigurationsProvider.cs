/*
 * Registers one tab configuration for each of four badge types (RoomEvent, PostcardFreeRound,
 * Bonus and None) in the constructor, all built with the same false flag and added through the
 * base class.
 */
using BB.Controllers.MultiTab;
using BB.Features.Badges;

namespace BB.Features.Postcard.Badges
{
    internal class BadgesTabConfigurationsProvider : TabConfigrationsProviderBase<BadgeType>
    {
        public BadgesTabConfigurationsProvider()
        {
            AddConfiguration(BadgeType.RoomEvent, new TabConfiguration(false));
            AddConfiguration(BadgeType.PostcardFreeRound, new TabConfiguration(false));
            AddConfiguration(BadgeType.Bonus, new TabConfiguration(false));
            AddConfiguration(BadgeType.None, new TabConfiguration(false));
        }
    }
}
