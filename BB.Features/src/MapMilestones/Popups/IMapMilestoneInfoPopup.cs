using BB.Assets;
using Monosyne;

namespace BB.Features.MapMilestones.Popups
{
    /// <summary>
    /// Information popup of the map milestones.
    /// </summary>
    public interface IMapMilestoneInfoPopup : IContentViewWithResult<Unit>
    {
    }
}
