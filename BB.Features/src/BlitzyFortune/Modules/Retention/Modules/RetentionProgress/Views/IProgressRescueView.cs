/*
 * A rescue indicator view with refill and break animations returned as actions, and SetFilled to
 * set the filled look at once.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views
{
    internal interface IProgressRescueView : IContentView
    {
        AbstractAction GetRefillAction();

        AbstractAction GetBreakAction();

        void SetFilled();
    }
}
