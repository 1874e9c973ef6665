/*
 * Default popup variant versus a FirstTime variant of the objective-completed popup.
 */
namespace BB.Features.MapMilestones.Popups
{
    public enum MapMilestoneObjectiveCompletedPopupType
    {
        Default,
        FirstTime
    }
}
