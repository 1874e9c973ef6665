/*
 * Shows a tooltip and waits until the user presses continue or skip, or the token is cancelled;
 * these map to Continue, Skip or Cancel. It then hides the tooltip and returns that result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using BB.Features.Utils;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
    /// <summary>
    /// Highlights area and shows tooltip near the area.
    /// User can press continue or skip. Also of course user can press back button.
    /// </summary>
    public class SaveUpTutorialTooltipStep : ISaveUpTutorialStep
    {
        private readonly ISaveUpTutorialTooltipComponent _tutorialTooltipComponent;

        public SaveUpTutorialTooltipStep(ISaveUpTutorialTooltipComponent tutorialTooltipComponent)
        {
            _tutorialTooltipComponent = tutorialTooltipComponent;
        }

        public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            // TrySetResult lets only the first of the three outcomes win, so later clicks or a
            // late cancellation are ignored.
            var tcs = new TaskCompletionSource<SaveUpTutorialStepResult>();

            using (EventUtils.RegisterEventHandler(a => _tutorialTooltipComponent.ContinueClicked += a, a => _tutorialTooltipComponent.ContinueClicked -= a, () => tcs.TrySetResult(SaveUpTutorialStepResult.Continue)))
            using (EventUtils.RegisterEventHandler(a => _tutorialTooltipComponent.SkipClicked += a, a => _tutorialTooltipComponent.SkipClicked -= a, () => tcs.TrySetResult(SaveUpTutorialStepResult.Skip)))
            using (var cancellationTokenRegistration = cancellationToken.Register(() => tcs.TrySetResult(SaveUpTutorialStepResult.Cancel)))
            using (_tutorialTooltipComponent.Activate())
            {
                _tutorialTooltipComponent.Show();

                var result = await tcs.Task;

                // The hide transition is awaited for every outcome, including cancellation, before
                // the handlers are released.
                await _tutorialTooltipComponent.HideAsync();

                return result;
            }
        }
    }
}
