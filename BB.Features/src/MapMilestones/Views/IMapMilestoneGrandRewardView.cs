namespace BB.Features.MapMilestones.Views
{
    /// <summary>
    /// Grand prize reward view, laid out in the grand prize line.
    /// </summary>
    public interface IMapMilestoneGrandRewardView : IMapMilestoneRewardViewBase
    {
    }
}
