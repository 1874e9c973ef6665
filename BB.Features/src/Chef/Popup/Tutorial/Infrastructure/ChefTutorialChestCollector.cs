/*
 * Grants the first chef tutorial reward once a tutorial impression command has finished. The
 * impression command and the rewards handler share one child view context, created from the
 * tutorial context and disposed when the method returns. The impression command's result is
 * returned unchanged, whatever the reward handling does.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal class ChefTutorialChestCollector : IChefTutorialChestCollector
    {
        private readonly IChefTutorialImpressionCommand _tutorialImpressionCommand;
        private readonly IRewardsHandler _rewardsHandler;

        public ChefTutorialChestCollector(IChefTutorialImpressionCommand tutorialImpressionCommand, IRewardsHandler rewardsHandler)
        {
            _tutorialImpressionCommand = tutorialImpressionCommand;
            _rewardsHandler = rewardsHandler;
        }

        public async Task<IOperationResult> CollectAsync(string impression, IChefTutorialContext context, CancellationToken token)
        {
            using (var childViewContext = context.ViewContext.CreateChild())
            {
                var result = await _tutorialImpressionCommand.ExecuteAsync(impression, childViewContext, token);
                // The reward is skipped if the command did not complete or if cancellation was
                // requested by the time it returned, so a cancelled run grants nothing.
                if (result.IsCompleted && !token.IsCancellationRequested)
                {
                    await _rewardsHandler.HandleAsync(context.Controller, RewardEvent.ChefFirstTutorialReward, null, childViewContext);
                }

                return result;
            }
        }
    }
}
