/*
 * Unless the tutorial was skipped, blocks back navigation while the play bingo popup is shown. It
 * then turns postcard activity back on and waits for a game to start. At that point it restores
 * the tutorial context and HUD and clears the canvas, and the step finishes only when the game
 * ends.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.BingoMap.Regular.Views;
using BB.App.Tutorial.Common;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class WaitForBingoStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        public WaitForBingoStep() : base(TutorialStepId.WaitForBingoStep)
        {
        }

        public override async Task ExecuteAsync(IMapTutorialStepsContext context)
        {
            // Nothing runs after a skip, so the context, HUD and canvas are left as they are.
            if (context.WorkflowManager.IsTutorialSkipped)
            {
                return;
            }

            var thisView = ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).CanvasScene;
            // Disable back button.
            var cancellable = new ActionCancellable(() => CancelResult.Block);
            // Declared null first so the lambda can refer to itself. It unsubscribes around its
            // own Unregister and Register calls, so any Updated those calls raise cannot re-enter
            // it, and it re-registers the blocker after each navigation change.
            Action updateAction = null;
            updateAction = () =>
            {
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Updated -= updateAction;
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Unregister(cancellable);
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Register(cancellable);
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Updated += updateAction;
            };
            ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Register(cancellable);
            ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Updated += updateAction;
            // The blocker stays in place only for as long as this popup is awaited.
            await context.ShowPopupAsync<IPlayBingoPopup, Unit>(true);
            ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Updated -= updateAction;
            ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Navigation.Unregister(cancellable);
            // Reverses FocusOnBingoTutorialStep turning postcard activity off.
            context.WorkflowManager.TogglePostcardActivity(true);
            await TaskUtils.FromEvent(a => context.WorkflowManager.GameStarted += a,
                a => context.WorkflowManager.GameStarted -= a);
            // Raising the context and showing the HUD undo the lowering and hiding done when the
            // city focus began.
            context.WorkflowManager.RaiseTutorialContext();
            context.WorkflowManager.ToggleHudPanelsVisibility(true);
            thisView.RemoveAllChildren();

            // The step does not complete until the started game ends.
            await TaskUtils.FromEvent(a => context.WorkflowManager.GameEnded += a,
                a => context.WorkflowManager.GameEnded -= a);
        }
    }
}
