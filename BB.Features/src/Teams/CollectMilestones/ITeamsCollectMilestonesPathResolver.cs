/*
 * Resolves the paths for the collect popup, its reward view and its cave view.
 */
namespace BB.Features.Teams.CollectMilestones
{
    internal interface ITeamsCollectMilestonesPathResolver
    {
        string ResolveCollectMilestonePopupPath();

        string ResolveMilestoneRewardViewPath();

        string ResolveMilestoneCaveViewPath();
    }
}
