using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using Core;

namespace BB.Features.Ftue.PowerupStore
{
    internal partial class FtuePowerupsTabTutorialPopupController
    {
        /// <summary>
        /// Completes the store power-ups tutorial step and waits for the step's completion gift, which
        /// FtueRewardProcessor announces through StorePowerupGiftRewardReceived. A completion that fails
        /// is returned as it is, without waiting for a gift that will not come.
        /// </summary>
        private async Task<IOperationResult> CompleteStepAndWaitRewardAsync()
        {
            var rewardReceived = _eventAggregator.StorePowerupGiftRewardReceived.WaitSafeAsync(StopToken);
            var completeResult = await _tutorialFacade.CompleteStepAsync(TutorialStepId.FtueStorePowerupTutorial, StopToken);
            if (!completeResult.IsCompleted)
            {
                return completeResult;
            }

            return await rewardReceived;
        }
    }
}
