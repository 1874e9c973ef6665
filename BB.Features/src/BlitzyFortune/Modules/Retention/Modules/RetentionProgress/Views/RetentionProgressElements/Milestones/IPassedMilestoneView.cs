/*
 * A passed milestone element that is not collectable; it can be shown or hidden at once, or
 * revealed through a show action.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones
{
    internal interface IPassedMilestoneView : IRetentionProgressElementView
    {
        void SetVisibility(
            bool visible);

        AbstractAction GetShowAction();
    }
}
