/*
 * The final collectable milestone, labelled with a day number set through SetMilestoneDay.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones
{
    internal interface ILastMilestoneView : ICollectableMilestoneView
    {
        void SetMilestoneDay(
            int day);
    }
}
