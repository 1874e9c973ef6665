namespace BB.Features.Teams.CollectMilestones.Animators
{
    /// <summary>
    /// Plays the collection of the milestone's coin rewards into their top panel widget.
    /// </summary>
    internal interface ITeamsCollectCoinsAnimator : ITeamsCollectMilestonesCollectRewardAnimator
    {
    }
}
