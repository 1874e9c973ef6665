/*
 * A milestone element that adds a collect action to the positioned progress element.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements.Milestones
{
    internal interface ICollectableMilestoneView : IRetentionProgressElementView
    {
        AbstractAction GetCollectAction();
    }
}
