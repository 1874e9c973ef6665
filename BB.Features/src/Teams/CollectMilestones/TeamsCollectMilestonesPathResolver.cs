/*
 * Supplies the fixed asset paths for the milestone-collection popup, its reward template and its
 * milestone view; each method returns a constant string and takes no input.
 */
using BB.Features.Teams.Common;
using BB.Features.Teams.CollectMilestones;

namespace BB.Features.Teams.CollectMilestones
{
	internal class TeamsCollectMilestonesPathResolver : TeamsPathResolverBase, ITeamsCollectMilestonesPathResolver
	{
		public string ResolveCollectMilestonePopupPath()
		{
			return "dynamic/features/teams/popups/rewards_popup.object";
		}

		public string ResolveMilestoneRewardViewPath()
		{
			return "dynamic/features/teams/popups/reward_template.object";
		}

		public string ResolveMilestoneCaveViewPath()
		{
			return "dynamic/features/teams/popups/milestone.object";
		}
	}
}
