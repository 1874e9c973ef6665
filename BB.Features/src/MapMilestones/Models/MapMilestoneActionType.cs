/*
 * The two actions a milestone link can trigger: opening the milestone popup or its info popup.
 */
namespace BB.Features.MapMilestones.Models
{
	public enum MapMilestoneActionType
	{
		OpenMapMilestonePopup,
		OpenMapMilestoneInfoPopup
	}
}
