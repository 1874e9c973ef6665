/*
 * Builds the trivia views that depend on rewards: one view per milestone, and the summary reward
 * container. A milestone view comes from the reward view factory when the milestone has a ticket
 * reward, and from a default milestone resource otherwise, with paths supplied by the trivia paths
 * resolver. All milestone creations are handed together to
 * TransactionsFacade.CreateAllOrDisposeAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using BB.Bingo.RoomModules.Trivia.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaViewsFactory : ITriviaViewsFactory
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITriviaPathsResolver _triviaPathsResolver;

        public TriviaViewsFactory(IRewardViewFactory rewardViewFactory, ICreateResourceCommand createResourceCommand,
            ITriviaPathsResolver triviaPathsResolver)
        {
            _rewardViewFactory = rewardViewFactory;
            _createResourceCommand = createResourceCommand;
            _triviaPathsResolver = triviaPathsResolver;
        }

        public async Task<OperationResult<Dictionary<int, IContentView>>> CreateMilestonesRewardsAsync(
            Dictionary<int, RewardsInfoModel> milestoneRewards, CancellationToken cancellationToken)
        {
            // Builds one deferred creation function per milestone, in the dictionary's enumeration
            // order.
            var operationResults = await TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken,
                milestoneRewards.Select(
                    reward => CreateMapFunc(reward.Value.CurrentRewards, cancellationToken)
                ).ToArray(milestoneRewards.Count)
            );
            // A cancelled batch returns a default-constructed result, with no partial dictionary.
            if (operationResults.IsCancelled)
            {
                return new OperationResult<Dictionary<int, IContentView>>();
            }

            var result = new Dictionary<int, IContentView>(milestoneRewards.Count);
            int index = 0;
            // Relies on the dictionary enumerating in the same order as in the Select above, which
            // holds because it is not changed in between. For keys 3 and 6, the first result goes
            // to 3 and the second to 6.
            foreach (var critiriaRewards in milestoneRewards)
            {
                result.Add(critiriaRewards.Key, operationResults.Result[index++]);
            }

            return new OperationResult<Dictionary<int, IContentView>>(result);
        }

        public Task<OperationResult<ITriviaRewardContainerSummaryView>> CreateRewardContainerSummaryViewAsync(
            CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<ITriviaRewardContainerSummaryView>(
                _triviaPathsResolver.ResolveRewardContainerSummaryPath(), DownloadSettings.Default, cancellationToken);
        }

        /// <summary>
        /// Returns a lambda, so nothing loads until the facade invokes it. Only the first Ticket
        /// reward is used; other reward types never get their own view.
        /// </summary>
        private Func<Task<IOperationResult<IContentView>>> CreateMapFunc(RewardModel[] currentRewards, CancellationToken cancellationToken)
        {
            return async () =>
            {
                var ticketReward = currentRewards.FirstOrDefault(a => a.Type == RewardType.Ticket);

                if (ticketReward != null)
                {
                    return await _rewardViewFactory.CreateAsync(ticketReward, cancellationToken);
                }

                return
                    await _createResourceCommand
                        .ExecuteAsync<ITriviaDefaultMilestoneView>(_triviaPathsResolver
                                .ResolveDefaultMilestoneViewPath(),
                            DownloadSettings.Default, cancellationToken);
            };
        }

    }
}
