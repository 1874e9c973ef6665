/*
 * A view listing room event badges, with a data model, a remaining time value and badges added one
 * at a time.
 */
using BB.Features.Badges;
using BB.Features.Badges.Views;
using BB.Assets;

namespace BB.Features.Postcard.Badges.Views
{
    public interface IEventsInfoView : IContentView
    {
        EventsInfoModel DataModel { get; set; }

        void SetTimeLeft(long timeleft);
        void AddBadge(IRoomEventBadgeView badgeView);
    }
}
