/*
 * Gives an IEventsInfoView whose content is a bare container node. Badges passed to AddBadge are
 * appended directly to that node, and SetTimeLeft changes nothing, because this view has no timer
 * display.
 */
using BB.Assets;
using BB.Features.Badges;
using BB.Features.Badges.Views;
using BB.Features.Postcard.Badges.Views;
using BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge
{
    internal class EventsInfoViewEmpty : ContentViewBase, IEventsInfoView
    {
        private readonly ContainerNode _content;
        public EventsInfoViewEmpty(Game game)
        {
            // Content is built once here and returned by the Content override on every access.
            _content = new ContainerNode(game, 0);
        }

        public override ContainerNode Content => _content;
        public EventsInfoModel DataModel { get; set; }
        public void SetTimeLeft(long timeleft)
        {

        }

      

        public void AddBadge(IRoomEventBadgeView badgeView)
        {
            _content.AddChild(badgeView);
        }
    }
}
