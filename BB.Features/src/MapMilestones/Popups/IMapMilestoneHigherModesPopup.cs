using BB.Assets;
using Monosyne;

namespace BB.Features.MapMilestones.Popups
{
    /// <summary>
    /// Popup about the higher modes, closed by its continue or the back button.
    /// </summary>
    public interface IMapMilestoneHigherModesPopup : IContentViewWithResult<Unit>
    {
    }
}
