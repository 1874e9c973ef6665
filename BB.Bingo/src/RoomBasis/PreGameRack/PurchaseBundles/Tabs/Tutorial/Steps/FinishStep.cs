/*
 * Runs the last tutorial step. It shows the step and waits for the player to press the mode
 * decrease button. It then hides the step, and at the same time plays the progress-decrease
 * animation and sends the finish-tutorial request for the session's current city. Tutorial-win
 * rewards are claimed only when that request completes. A token check follows each await, so a
 * stopped controller ends the step before any later UI change.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Models;
using BB.Execution;
using BB.Features.Communication.Bff;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;
using Core.Utils;
using XLog;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps
{
    class FinishStep : ITutorialRackStep
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("TutorialRackStepsFactory", Logging.LogCategory.Bingo);

        private readonly int _stepId;
        private readonly IBffApi _bffApi;
        private readonly IBingoSession _bingoSession;
        private readonly IRewardsManager _rewardsManager;

        public FinishStep(int stepId, IBffApi bffApi, IBingoSession bingoSession, IRewardsManager rewardsManager)
        {
            _stepId = stepId;
            _bffApi = bffApi;
            _bingoSession = bingoSession;
            _rewardsManager = rewardsManager;
        }

        public async Task ExecuteAsync(TutorialRackContext rackContext)
        {
            await rackContext.TutorialView.ShowStepAsync(_stepId);
            if (rackContext.Token.IsCancellationRequested) return;

            await WaitDecreaseModClickAsync(rackContext);
            if (rackContext.Token.IsCancellationRequested) return;

            rackContext.TutorialView.HideStep(_stepId);

            // The animation and the request run at the same time, and the step ends only when both
            // tasks have finished.
            await Task.WhenAll(rackContext.TutorialView.DecreaseProgressAnimationAsync(1), FinishTutorialAsync(rackContext.Token));
        }

        private async Task FinishTutorialAsync(CancellationToken token)
        {
            // AppException from the request is routed to OnFinishTutorialExceptionAsync, which
            // logs it; result.IsCompleted then decides whether rewards are claimed.
            var result = await new ExecutionStrategyBuilder()
                  .OnException<AppException>(OnFinishTutorialExceptionAsync)
                  .Return()
                  .Build<Features.Communication.Bff.Model.FinishTutorialResponse>()
                  .ExecuteAsync(() => _bffApi.FinishTutorialAsync(_bingoSession.City.Id), token);

            // When the result is not completed, no TutorialWin rewards are claimed.
            if (result.IsCompleted)
            {
                _rewardsManager.ClaimAll(RewardType.TutorialWin);
            }
        }

        private static async Task WaitDecreaseModClickAsync(TutorialRackContext rackContext)
        {
            var tutorialView = rackContext.TutorialView;
            var modeSelector = tutorialView.ModeSelector;
            // Disables the increase button before waiting, so the highlighted decrease button is
            // the only control left active.
            HighlightDecreaseButton(modeSelector);

            // FromEvent adds a handler to ModeDecreased and removes it through the second
            // delegate; the event's int argument is not used.
            await TaskUtils.FromEvent<int>(e => modeSelector.ModeDecreased += e,
                                     e => modeSelector.ModeDecreased -= e);
            if (rackContext.Token.IsCancellationRequested) return;

            modeSelector.DecreaseButton.HideArrowHighlight();

            // The view's mode drops only after the click, and only if the token was not cancelled
            // while waiting.
            tutorialView.DecreaseMode();
        }

        private static void HighlightDecreaseButton(Tabs.SelectBundle.Views.IModeSelectorView modeSelector)
        {
            modeSelector.IncreaseButton.Disabled = true;
            modeSelector.DecreaseButton.Disabled = false;
            modeSelector.DecreaseButton.ShowArrowHighlight();
        }

        private static Task OnFinishTutorialExceptionAsync(AppException ex)
        {
            Log.Error("Error during sending finish tutorial request.", ex);
            return TaskUtils.CompletedTask;
        }
    }
}
