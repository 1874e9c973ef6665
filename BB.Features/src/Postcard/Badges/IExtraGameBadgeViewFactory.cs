/*
 * Creates an extra game badge view for a given city id.
 */
using BB.Features.Badges.Views;

namespace BB.Features.Postcard.Badges
{
    public interface IExtraGameBadgeViewFactory
    {
        IExtraGameBadgeView Create(int cityId);
    }
}
