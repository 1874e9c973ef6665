/*
 * Builds the pirate feature's views by loading each one through the resource command, using a path
 * from the path resolver and default download settings. Most methods then fill the new view from
 * the caller's arguments or from the info provider's round or minigame models. Each method returns
 * the command's OperationResult. Set-up runs only when the load was not cancelled, or, for the
 * minigame summaries, only when it completed, so other results come back untouched. Views that
 * read RoundModel or MinigameModel depend on Collect having already stored a pirate section with
 * those parts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Bingo.RoomModules.Pirate.MiniGame.Views;
using BB.Bingo.RoomModules.Pirate.Powerup.Views;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.Utils;
using BB.UnitOfWork;
using BB.Bingo.RoomBasis.Bff.Common;
using Core;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    /// <summary>
    /// Creates the feature's views from downloaded resources and fills them from the current round
    /// and minigame state.
    /// </summary>
    internal class PirateViewsFactory : IPirateViewsFactory
    {
        /// <summary>
        /// All six dependencies come from the constructor and are never reassigned. The info
        /// provider is read at call time, so each view reflects whatever models the latest Collect
        /// stored.
        /// </summary>
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPiratePathResolver _pathResolver;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IPirateInfoProvider _pirateInfoProvider;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public PirateViewsFactory(IRewardViewFactory rewardViewFactory, ICreateResourceCommand createResourceCommand,
            IPiratePathResolver pathResolver, IBffModuleInfoProvider bffModuleInfoProvider,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator, IPirateInfoProvider pirateInfoProvider)
        {
            _rewardViewFactory = rewardViewFactory;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _pirateInfoProvider = pirateInfoProvider;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public Task<OperationResult<IPirateMapPieceView>> CreateMapPieceAsync(CancellationToken cancellationToken)
        {
            // The load result is returned as is, with nothing set on the view, so the caller gets
            // the view exactly as the resource holds it.
            return _createResourceCommand.ExecuteAsync<IPirateMapPieceView>(_pathResolver.ResolveMapPieceViewPath(),
                DownloadSettings.Default, cancellationToken);
        }

        /// <summary>
        /// barrelCapacity is passed straight to the view with no range check here.
        /// </summary>
        public async Task<OperationResult<IPirateBarrelCardProgressView>> CreateBarrelCardProgressViewAsync(
            int barrelCapacity, CancellationToken cancellationToken)
        {
            var createResult = await _createResourceCommand.ExecuteAsync<IPirateBarrelCardProgressView>(
                _pathResolver.GetBarrelCardProgressPath(), DownloadSettings.Default, cancellationToken);
            // On cancellation the result goes back unchanged and the view is not set up.
            if (createResult.IsCancelled)
            {
                return createResult;
            }

            // Set-up changes the view object held by the result, so returning createResult
            // afterwards hands back the configured view.
            var view = createResult.Result;
            // The view is given the current mode index before the capacity is applied.
            view.SetMod(_bffModuleInfoProvider.GetCurrentModeIndex());
            view.SetBarrelCapacity(barrelCapacity);

            return createResult;
        }

        public async Task<OperationResult<IPirateFeatureBarView>> CreateFeatureBarViewAsync(
            CancellationToken cancellationToken)
        {
            var createResult = await _createResourceCommand.ExecuteAsync<IPirateFeatureBarView>(
                _pathResolver.GetFeatureBarPath(), DownloadSettings.Default, cancellationToken);
            if (createResult.IsCancelled)
            {
                return createResult;
            }

            var view = createResult.Result;
            // Reads RoundModel, so a round must already have been collected.
            view.SetTierProgress(_pirateInfoProvider.RoundModel.TierCurrent);
            // Both numbers come from RoundBar, so RoundBar must be non-null as well as RoundModel.
            view.SetProgressStatic(_pirateInfoProvider.RoundModel.RoundBar.ProgressBarValue,
                _pirateInfoProvider.RoundModel.RoundBar.ProgressBarSize);

            return createResult;
        }

        public async Task<OperationResult<IPirateProgressStateView>> CreateSummaryProgressViewAsync(
            int startValuePercent, CancellationToken cancellationToken)
        {
            var createResult = await _createResourceCommand.ExecuteAsync<IPirateProgressStateView>(
                _pathResolver.GetProgressSummaryViewPath(), DownloadSettings.Default, cancellationToken);
            if (createResult.IsCancelled)
            {
                return createResult;
            }

            // startValuePercent reaches the view unchanged; nothing here limits it to a 0 to 100
            // range.
            createResult.Result.SetProgress(startValuePercent);

            return createResult;
        }

        public async Task<OperationResult<IPirateMiniGameSmallWinStateView>> CreateSummaryMiniGameSmallWinViewAsync(
            CancellationToken cancellationToken)
        {
            var createResult =
                await _createResourceCommand.ExecuteAsync<IPirateMiniGameSmallWinStateView>(
                    _pathResolver.GetMiniGameSmallWinStateViewPath(), DownloadSettings.Default, cancellationToken);

            // The map progress is set only on completion; MinigameModel must be non-null here.
            if (createResult.IsCompleted)
            {
                // Both values come from MapProgressBar, so that bar must also be present on the
                // minigame model.
                createResult.Result.SetMapProgress(_pirateInfoProvider.MinigameModel.MapProgressBar.ProgressBarValue,
                    _pirateInfoProvider.MinigameModel.MapProgressBar.ProgressBarSize);
            }

            return createResult;
        }

        public async Task<OperationResult<IPirateMiniGameTierCompletionStateView>>
            CreateSummaryMiniGameTierCompletionViewAsync(long amount, CancellationToken cancellationToken)
        {
            var createResult =
                await _createResourceCommand.ExecuteAsync<IPirateMiniGameTierCompletionStateView>(
                    _pathResolver.GetMiniGameTierCompletionStateViewPath(), DownloadSettings.Default,
                    cancellationToken);

            // Like the small-win view, this checks IsCompleted instead of IsCancelled, so any
            // result that has not completed is returned without the amount being set.
            if (createResult.IsCompleted)
            {
                // The amount is shown with comma grouping, for example 12500 as "12,500".
                createResult.Result.SetAmount(amount.ToCommaSeparatedString());
            }

            return createResult;
        }

        /// <summary>
        /// Creates the reward icon and the box together; if one fails, both are disposed, and a
        /// cancelled batch gives an empty result.
        /// </summary>
        public async Task<OperationResult<IPirateRewardBoxView>> CreateSummaryRewardBoxViewAsync(RewardModel rewardModel,
            CancellationToken cancellationToken)
        {
            // Both loads share the one token. The first lambda passes the model through
            // UseGenericPowerupIconForAnyPowerup, so a powerup reward asks the reward view factory
            // for its icon with ItemId 0.
            var batchResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _rewardViewFactory.CreateAsync(UseGenericPowerupIconForAnyPowerup(rewardModel), cancellationToken),
                () => _createResourceCommand.ExecuteAsync<IPirateRewardBoxView>(
                    _pathResolver.GetSummaryRewardBoxViewPath(), DownloadSettings.Default, cancellationToken),
                cancellationToken);
            if (batchResult.IsCancelled)
            {
                // A new empty result is built instead of passing the batch result on, because the
                // batch carries a pair of views while this method returns a single one.
                return new OperationResult<IPirateRewardBoxView>();
            }

            // Item1 is the reward icon and Item2 the box, matching the order of the two factories
            // passed to the batch above.
            var rewardView = batchResult.Result.Item1;
            var rewardBoxView = batchResult.Result.Item2;

            // The icon view goes inside the box together with a description text. The text is
            // built from the reward type and the options below, using the WithSpace mode.
            rewardBoxView.SetReward(rewardView,
                _rewardDescriptionTextCreator.Create(rewardModel.Type,
                    new Options
                    {
                        Id = rewardModel.ItemId,
                        Amount = rewardModel.Amount,
                        ExpirationTime = rewardModel.Amount
                    }, TextModes.WithSpace));

            // Only the box is returned, so after this call the icon is reachable only through the
            // box it was given to.
            return new OperationResult<IPirateRewardBoxView>(rewardBoxView);
        }

        /// <summary>
        /// This method and the two power-up effect methods below return the load directly with
        /// nothing set on the view, the same as CreateMapPieceAsync.
        /// </summary>
        public Task<OperationResult<IPirateRewardExplosionView>> CreateRewardExplosionViewAsync(
            CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IPirateRewardExplosionView>(
                _pathResolver.GetRewardExplosionViewPath(),
                DownloadSettings.Default, cancellationToken);
        }

        public Task<OperationResult<IPiratePowerUpBarEffectView>> CreatePowerUpBarEffectViewAsync(
            CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IPiratePowerUpBarEffectView>(
                _pathResolver.GetPowerUpBarEffectPath(), DownloadSettings.Default, cancellationToken);
        }

        public Task<OperationResult<IPiratePowerUpCardEffectView>> CreatePowerUpCardEffectViewAsync(
            CancellationToken cancellationToken)
        {
            return _createResourceCommand.ExecuteAsync<IPiratePowerUpCardEffectView>(
                _pathResolver.GetPowerUpCardEffectPath(), DownloadSettings.Default, cancellationToken);
        }

        /// <summary>
        /// Changes the given model in place rather than making a copy.
        /// </summary>
        private static RewardModel UseGenericPowerupIconForAnyPowerup(RewardModel model)
        {
            // Only RewardType.Powerups is changed. Every other type keeps its ItemId; for example,
            // a reward of another type with ItemId 42 passes through untouched.
            if (model.Type == RewardType.Powerups)
            {
                model.ItemId = 0;
            }

            return model;
        }
    }
}
