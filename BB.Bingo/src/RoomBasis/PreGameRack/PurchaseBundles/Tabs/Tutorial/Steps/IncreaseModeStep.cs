/*
 * Shows a tutorial step, then locks the mode selector so that only the highlighted increase button
 * works, and waits for the player to press it. After the click it clears the arrow highlight and
 * raises the view's mode. If the controller's token is cancelled after either await, the remaining
 * work is skipped.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Models;
using Core.Utils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps
{
    internal class IncreaseModeStep : ITutorialRackStep
    {
        private readonly int _stepId;

        public IncreaseModeStep(int stepId)
        {
            _stepId = stepId;
        }

        public async Task ExecuteAsync(TutorialRackContext rackContext)
        {
            await rackContext.TutorialView.ShowStepAsync(_stepId);
            if (rackContext.Token.IsCancellationRequested) return;

            await WaitIncreaseModClickAsync(rackContext);
        }
        

        private static async Task WaitIncreaseModClickAsync(TutorialRackContext rackContext)
        {
            var tutorialView = rackContext.TutorialView;
            var modeSelector = tutorialView.ModeSelector;
            HighlightIncreaseButton(modeSelector);

            // Completes on the first ModeIncreased event; the handler is removed again through the
            // second delegate.
            await TaskUtils.FromEvent<int>(e => modeSelector.ModeIncreased += e,
                                           e => modeSelector.ModeIncreased -= e);
             if (rackContext.Token.IsCancellationRequested) return;

             modeSelector.IncreaseButton.HideArrowHighlight();

             tutorialView.IncreaseMode();
        }

        private static void HighlightIncreaseButton(Tabs.SelectBundle.Views.IModeSelectorView modeSelector)
        {
            // The decrease button is disabled so that ModeIncreased is the only mode event the
            // player can trigger; FinishStep later sets the buttons the other way round.
            modeSelector.DecreaseButton.Disabled = true;
            modeSelector.IncreaseButton.Disabled = false;
            modeSelector.IncreaseButton.ShowArrowHighlight();
        }
    }
}
