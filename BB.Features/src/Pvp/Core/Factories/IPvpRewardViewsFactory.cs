/*
 * Creates PvP ticket, points and progress points views for a theme name at a given size.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Pvp.Core.Factories
{
    public interface IPvpRewardViewsFactory
    {
        IContentView CreateTicketRewardView(string themeName, Size size);
        IContentView CreatePointsView(string themeName, Size size);
        IContentView CreateProgressPointsRewardView(string themeName, Size size);
    }
}
