/*
 * A collectable upcoming milestone with a string-named skin and a day number.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones
{
    internal interface IUpcomingMilestoneView : ICollectableMilestoneView
    {
        void SetSkin(
            string skin);

        void SetMilestoneDay(
            int day);
    }
}
