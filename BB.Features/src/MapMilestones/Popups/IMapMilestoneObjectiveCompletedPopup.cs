/*
 * Popup with a bool result, configured through a write-only title and objective type plus a popup
 * type of Default or FirstTime.
 */
using BB.Assets;
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones.Popups
{
    public interface IMapMilestoneObjectiveCompletedPopup : IContentViewWithResult<bool>
    {
        string Title { set; }
        MapMilestoneObjectiveType ObjectiveType { set; }

        void SetPopupType(MapMilestoneObjectiveCompletedPopupType popupType);
    }
}
