/*
 * Creates the stars header view for a city id.
 */
using BB.Features.Stars.Views;

namespace BB.Features.Stars
{
    public interface IStarsHeaderViewFactory
    {
        IStarsHeaderView Create(int cityId);
    }
}
