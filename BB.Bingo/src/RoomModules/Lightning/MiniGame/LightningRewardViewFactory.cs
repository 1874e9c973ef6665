/*
 * Creates the fly views for mini-game rewards and the reward views shown in the summary. The fly
 * path comes from the path resolver. The reward type then decides the kind of view: a jackpot
 * view, a credits view given the amount, or a regular view that wraps a generic reward view made
 * by the shared reward factory. Cancellation from any creation step is passed on as an empty
 * OperationResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.UnitOfWork;
using Core;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Bingo.RoomModules.Lightning.MiniGame
{
    [UsedImplicitly]
    internal class LightningRewardViewFactory : ILightningRewardViewFactory
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ILightningPathResolver _pathResolver;

        public LightningRewardViewFactory(
            IRewardViewFactory rewardViewFactory,
            ICreateResourceCommand createResourceCommand,
            ILightningPathResolver pathResolver)
        {
            _rewardViewFactory = rewardViewFactory;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<ILightningRewardView>> CreateRewardViewAsync(LightningRewardModel reward, CancellationToken token)
        {
            RewardModel rewardModel = reward.Reward;
            // The path is resolved before the branch, so it also decides the asset used by the
            // credits and regular views. A styled-UI credits reward, for example, gets the staged
            // chest path.
            string rewardViewPath = _pathResolver.ResolveFlyRewardViewPath(reward.RewardType, rewardModel);

            // Non-None types are jackpot hits and need no reward content. Only None is treated as
            // an ordinary reward.
            if (reward.RewardType == LightningRewardType.None)
            {
                if (reward.Reward.Type == RewardType.Credits)
                {
                    return CreateCreditsRewardViewAsync(rewardViewPath, rewardModel.Amount, token);
                }

                return CreateRegularRewardViewAsync(rewardViewPath, rewardModel, token);
            }

            return CreateLightningRewardViewAsync(rewardViewPath, token);
        }

        /// <summary>
        /// For a MagicCard reward, this changes the caller's model in place by setting ItemId to 0,
        /// and then creates the view through the shared reward factory.
        /// </summary>
        public async Task<OperationResult<IContentView>> CreateSummaryRewardsViewAsync(RewardModel reward, CancellationToken token)
        {
            if (reward.Type == RewardType.MagicCard)
            {
                reward.ItemId = 0;
            }

            return await _rewardViewFactory.CreateAsync(reward, token);
        }

        private async Task<OperationResult<ILightningRewardView>> CreateLightningRewardViewAsync(string rewardViewPath, CancellationToken token)
        {
            OperationResult<ILightningJackpotRewardView> createRewardViewResult = await _createResourceCommand.ExecuteAsync<ILightningJackpotRewardView>(rewardViewPath, DownloadSettings.Default, token);
            // The created view is re-wrapped as the wider ILightningRewardView. Cancellation is
            // returned as an empty result.
            return createRewardViewResult.IsCancelled ? new OperationResult<ILightningRewardView>() : new OperationResult<ILightningRewardView>(createRewardViewResult.Result);
        }

        private async Task<OperationResult<ILightningRewardView>> CreateCreditsRewardViewAsync(string rewardViewPath, long amount, CancellationToken token)
        {
            OperationResult<ILightningCreditsRewardView> createRewardViewResult = await _createResourceCommand.ExecuteAsync<ILightningCreditsRewardView>(rewardViewPath, DownloadSettings.Default, token);
            if (createRewardViewResult.IsCancelled)
            {
                return new OperationResult<ILightningRewardView>();
            }

            ILightningCreditsRewardView creditsRewardView = createRewardViewResult.Result;
            // The amount is set right after creation, so the credits view never appears without
            // its value.
            creditsRewardView.SetAmount(amount);

            return new OperationResult<ILightningRewardView>(creditsRewardView);
        }

        private async Task<OperationResult<ILightningRewardView>> CreateRegularRewardViewAsync(string rewardViewPath, RewardModel reward, CancellationToken token)
        {
            // Both views are created through TransactionsFacade.CreateAllOrDisposeAsync. The
            // result tuple keeps the order of the two factories: the content view first, then the
            // lightning wrapper.
            OperationResult<(IContentView, ILightningRegularRewardView)> createViewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _rewardViewFactory.CreateAsync(reward, token),
                () => _createResourceCommand.ExecuteAsync<ILightningRegularRewardView>(rewardViewPath, DownloadSettings.Default, token),
                token);

            if (createViewsResult.IsCancelled)
            {
                return new OperationResult<ILightningRewardView>();
            }

            (IContentView rewardView, ILightningRegularRewardView lightningRegularRewardView) = createViewsResult.Result;
            // The generic reward view is placed inside the lightning wrapper, and only the wrapper
            // is returned to the caller.
            lightningRegularRewardView.SetRewardView(rewardView);

            return new OperationResult<ILightningRewardView>(lightningRegularRewardView);
        }
    }
}
