/*
 * Carries out a pack purchase from the server request to the final view updates. It buys the pack
 * behind a spinner, then in a fixed order adjusts the balance, shows the drawn cards, hands out
 * card and stage rewards, applies the response to the data context, refreshes pack views and
 * dispatches point and max-pack events. If a drawn sticker card reports a duplicate pack ready for
 * purchase, the method calls itself to buy that pack before finishing, so chained purchases nest
 * and their finishing steps unwind innermost first. It then refreshes stages and the album and,
 * when the album is complete, runs the completion and recompletion sequence, which resets the
 * views and may play the duplicate conversion animation. A failed purchase either triggers
 * featured content or shows an out-of-balance tooltip.
 */
namespace BB.Features.PickPack.PurchaseFlow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Core;
    using Core.Utils;
    using FeaturedSystem.Triggering;
    using global::BB.Controllers;
    using global::BB.Features;
    using global::BB.Features.Infra.Coordinators;
    using global::BB.Features.PickPack.Animators;
    using global::BB.Features.PickPack.Commands;
    using global::BB.Features.PickPack.Communication.Api;
    using global::BB.Features.PickPack.Communication.Dtos.GetData.Pack;
    using global::BB.Features.PickPack.Communication.Models;
    using global::BB.Features.PickPack.Communication.Models.Pack;
    using global::BB.Features.PickPack.Data;
    using global::BB.Features.PickPack.PurchaseFlow.Animators;
    using global::BB.Features.PickPack.Views;
    using global::BB.Features.Rewards;
    using global::BB.Features.Rewards.Command;
    using global::BB.Features.SaveUpGame;
    using global::BB.Features.SaveUpGame.Common;
    using global::BB.Features.Utils;
    using global::BB.MonosyneExt;
    using global::BB.Utils;

    internal class PickPackPurchasePackFlowProcessor : IPickPackPurchasePackFlowProcessor
    {
        private readonly IPickPackDuplicateConversionAnimator _duplicateConversionAnimator;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IPickPackCommunicationService _communicationService;
        private readonly IPickPackPurchasePackFlowAnimator _purchasePackFlowAnimator;
        private readonly IPickPackEventDispatcher _eventDispatcher;
        private readonly ISetupAlbumCommand _setupAlbumCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IPickPackShowPopupCommand _pickPackShowPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IPickPackDataContext _context;
        private readonly ISetupPacksCommand _setupPacksCommand;
        private readonly IAlbumAnimator _albumAnimator;
        private readonly IMusicCoordinator _musicCoordinator;

        public PickPackPurchasePackFlowProcessor(
            ISetupAlbumCommand setupAlbumCommand,
            IRewardsHandler rewardsHandler,
            IPickPackShowPopupCommand pickPackShowPopupCommand,
            IOverlayFactory overlayFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IPickPackPurchasePackFlowAnimator purchasePackFlowAnimator,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IPickPackCommunicationService communicationService,
            IPickPackDataContext context,
            ISetupPacksCommand setupPacksCommand,
            IAlbumAnimator albumAnimator,
            IPickPackEventDispatcher eventDispatcher,
            IPickPackDuplicateConversionAnimator duplicateConversionAnimator,
            IMusicCoordinator musicCoordinator)
        {
            _setupAlbumCommand = setupAlbumCommand;
            _rewardsHandler = rewardsHandler;
            _pickPackShowPopupCommand = pickPackShowPopupCommand;
            _overlayFactory = overlayFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _purchasePackFlowAnimator = purchasePackFlowAnimator;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _communicationService = communicationService;
            _context = context;
            _setupPacksCommand = setupPacksCommand;
            _albumAnimator = albumAnimator;
            _eventDispatcher = eventDispatcher;
            _duplicateConversionAnimator = duplicateConversionAnimator;
            _musicCoordinator = musicCoordinator;
        }

        /// <summary>
        /// Outer purchases pass isFirstPurchase true so the click animation and StartPurchase run
        /// once. Nested duplicate purchases pass false.
        /// </summary>
        public async Task ProcessAsync(ControllerBase controller, int packId, IMinigameView minigameView)
        {
            await ProcessInternalAsync(controller, packId, minigameView, isFirstPurchase: true);
        }

        private async Task ProcessInternalAsync(ControllerBase controller, int packId, IMinigameView minigameView, bool isFirstPurchase)
        {
            var token = controller.StopToken;
            var viewContext = controller.ViewContext;

            IOperationResult<SaveUpDataModel<BuyPackModel, FailedBuyPackModel>> buyPackResult;
            // The spinner and the child context are both disposed as soon as the request returns,
            // before any animation starts. A cancelled request ends the flow without touching the
            // view.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SimpleSpinnerOverlay))
            using (var childContext = viewContext.CreateChild())
            {
                buyPackResult = await _communicationService.BuyPackAsync(_context.Id, packId, childContext, token);
                if (buyPackResult.IsCancelled)
                {
                    return;
                }
            }

            var response = buyPackResult.Result;
            if (response.HasData)
            {
                var buyPackResponse = response.Data;
                // First throws if packId is absent from the context's packs, so the id must be one
                // the context knows.
                var packModel = _context.Packs.First(p => p.Id == packId);
                if (isFirstPurchase)
                {
                    if (packModel.PurchaseType == PackPurchaseType.Points)
                    {
                        minigameView.ShowClickAnimation(packId);
                    }

                    minigameView.StartPurchase();
                }

                // Steps run in order. For a Points pack the local balance is lowered by the
                // regular price and shown at once. Later the server's inventory points replace it.
                // For a Duplicates pack, the pack views are first set to InitialPacks before the
                // cards are revealed.
                await new Flow(token, "Purchase pack")
                    .WithVoid(
                        () =>
                        {
                            _context.UpdateBalance(_context.Balance - _context.GetRegularPackPrice(packId));
                        },
                        condition: packModel.PurchaseType == PackPurchaseType.Points)
                    .WithVoid(() =>
                    {
                        minigameView.Balance.SetBalance(_context.Balance.ToCommaSeparatedString());
                    })
                    .WithTask(() => UpdatePacksProgressAsync(minigameView, buyPackResponse.InitialPacks, token),
                        condition: packModel.PurchaseType == PackPurchaseType.Duplicates)
                    .WithTask(() => _purchasePackFlowAnimator.ShowCardsAsync(minigameView, buyPackResponse.Cards, packModel, token))
                    .WithTask(() => HandleCardRewardsAsync(controller, buyPackResponse.Cards))
                    .WithTask(() => HandleCompletedStagesAsync(controller, buyPackResponse.Cards, buyPackResponse.StageRewards))
                    .WithVoid(() =>
                    {
                        // The context is updated only after the cards and rewards have been shown.
                        // The pack refresh that follows depends on this order.
                        _context.UpdateAfterPurchase(buyPackResponse);
                    })
                    .WithTask(() => UpdatePacksProgressAsync(minigameView, buyPackResponse.UpdatedPacks, token))
                    .WithVoid(() =>
                    {
                        minigameView.Balance.SetBalance(buyPackResponse.Inventory.Points.ToCommaSeparatedString());
                    })
                    .WithVoid(() =>
                    {
                        _eventDispatcher.UpdatePoints(_context.Id, buyPackResponse.Inventory.Points);
                    })
                    .WithVoid(() =>
                    {
                        _eventDispatcher.UpdateMaxAvailableItem(_context.Id, buyPackResponse.MaxAvailablePackId);
                    })
                    .Run();

                // After cancellation the remaining steps are skipped, including CompletePurchase,
                // so no chained purchase is started.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Cards without an UpdatedDuplicatePack compare as null, which is not greater than
                // zero, so they are skipped. Example: with card A at 0 ready packs and card B at
                // 2, card B's pack is bought next. If several cards qualify, the last one wins.
                var availableDuplicatesCard = buyPackResponse.Cards.OfType<StickerCardModel>()
                    .LastOrDefault(c => c.UpdatedDuplicatePack?.ReadyForPurchasePacks > 0);

                // CompletePurchase is called only by the innermost call of a chain. It runs either
                // here or in the failure branch of the nested call.
                if (availableDuplicatesCard == null)
                {
                    minigameView.CompletePurchase();
                }
                else
                {
                    var duplicatePackIdWithAvailablePacks = availableDuplicatesCard.UpdatedDuplicatePack.Id;
                    // The nested call runs its own finishing flow before this call's flow below,
                    // so album and stage updates happen once per purchase in the chain.
                    await ProcessInternalAsync(controller, duplicatePackIdWithAvailablePacks, minigameView, isFirstPurchase: false);
                }

                // MarkAlbumAsViewed and the album completion sequence run only when this purchase
                // completed the album. Stage indicators and album data are refreshed in every
                // case.
                await new Flow(token, "Finish pack purchase")
                    .WithVoid(
                        _context.MarkAlbumAsViewed,
                        condition: buyPackResponse.IsAlbumCompleted)
                    .WithVoid(() =>
                    {
                        minigameView.UpdateStageIndicatorsStates(_context.Stages);
                    })
                    .WithVoid(() =>
                    {
                        minigameView.Album.UpdateData(_context.Stages);
                    })
                    .WithTask(() => HandleCompletedAlbumAsync(
                            controller,
                            minigameView,
                            buyPackResponse.RecompletionData,
                            buyPackResponse.AlbumRewards),
                        condition: buyPackResponse.IsAlbumCompleted)
                    .Run();
            }
            else
            {
                // In a nested call, the outer call has already started the purchase on the view,
                // so a failure here must complete it. On a first purchase StartPurchase was never
                // called.
                if (!isFirstPurchase)
                {
                    minigameView.CompletePurchase();
                }

                await ProcessUnsuccessfulStatusAsync(controller, packId, minigameView, viewContext, response);
            }
        }

        /// <summary>
        /// A NotEnoughPoints status with no features shows the tooltip directly. Otherwise the
        /// features are passed to the triggering system in a child view context, and the tooltip
        /// appears only if nothing was triggered.
        /// </summary>
        private async Task ProcessUnsuccessfulStatusAsync(
            ControllerBase controller,
            int packId,
            IMinigameView minigameView,
            IViewContext viewContext,
            SaveUpDataModel<BuyPackModel, FailedBuyPackModel> response)
        {
            bool showMissingBalanceError;
            if (response.GameStatus == SaveUpGameStatus.NotEnoughPoints
                && response.FailedData.Features.IsNullOrEmpty())
            {
                showMissingBalanceError = true;
            }
            else
            {
                var triggered = await viewContext.ExecuteInChildAsync(childContext =>
                    _featuredTriggeringSystem.TriggerAsync(response.FailedData.Features, controller, childContext));

                showMissingBalanceError = !triggered;
            }

            if (showMissingBalanceError)
            {
                minigameView.ShowOutOfBalanceTooltip(packId, response.FailedData.MissingPoints);
            }
        }

        /// <summary>
        /// Matches each pack view to a model by id. Views whose id is not in updatedPacks are left
        /// unchanged. Packs are set up one at a time, and a cancellation stops the loop after the
        /// current pack.
        /// </summary>
        private async Task UpdatePacksProgressAsync(
            IMinigameView minigameView, IReadOnlyList<PackModelBase> updatedPacks, CancellationToken token)
        {
            foreach (var packViewPair in minigameView.Packs)
            {
                var packModel = updatedPacks.FirstOrDefault(p => p.Id == packViewPair.Key);
                if (packModel != null)
                {
                    await _setupPacksCommand.SetupPackAsync(packViewPair.Value, packModel, token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Uncontrolled music playback stays registered while reward cards are handled one after
        /// another, and is released when the using block ends. Enumeration is tied to the
        /// controller's stop token.
        /// </summary>
        public async Task HandleCardRewardsAsync(ControllerBase controller, IReadOnlyList<CardModelBase> cards)
        {
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                foreach (var rewardCardModel in cards.OfType<RewardCardModel>().UntilNotCancelled(controller.StopToken))
                {
                    await _rewardsHandler.HandleSaveUpRewardsAsync(
                        controller,
                        rewardCardModel.Rewards.Rewards);
                }
            }
        }

        private async Task HandleCompletedStagesAsync(
            ControllerBase controller,
            IReadOnlyList<CardModelBase> cards,
            StageRewardsModel[] stageRewards)
        {
            // Completed stage ids are sorted ascending, so popups appear in stage order whatever
            // order the cards arrived in.
            var completedStageIds =
                cards.OfType<StickerCardModel>()
                    .Where(c => c.UpdatedStageProgress != null && c.UpdatedStageProgress.IsCompleted)
                    .Select(c => c.UpdatedStageProgress.Id)
                    .OrderBy(id => id);

            foreach (var stageId in completedStageIds.UntilNotCancelled(controller.StopToken))
            {
                // Each popup receives the reward entry whose StageId matches, or null if none
                // does.
                var stageRewardsModel = stageRewards.FirstOrDefault(s => s.StageId == stageId);

                await _pickPackShowPopupCommand.ShowStageCompletePopupAsync(
                    stageRewardsModel,
                    controller);
            }
        }

        /// <summary>
        /// Returns the Flow's task rather than awaiting it, so the caller's Finish flow awaits the
        /// whole sequence.
        /// </summary>
        private Task HandleCompletedAlbumAsync(
            ControllerBase controller,
            IMinigameView minigameView,
            RecompletionModel recompletionModel,
            ProcessedRewardsModel rewards)
        {
            var token = controller.StopToken;

            // The cast requires the Duplicates pack to be a DuplicatesPackModel. The pack is read
            // from the context before UpdateMinigameModel runs in the flow.
            var duplicatePack = (DuplicatesPackModel)_context.Packs.First(p => p.PurchaseType == PackPurchaseType.Duplicates);

            var balanceDiff = recompletionModel.BalanceDiff;

            // The close-button subscription is made before the flow starts, so a click during the
            // completion animation or popup still completes closeTask.
            var closeTask = TaskUtils.FromEventSafe(e => minigameView.CloseAlbumButtonClicked += e,
                e => minigameView.CloseAlbumButtonClicked -= e,
                token);

            // The album is closed only after the completion animation, the popup and a
            // close-button click. The recompletion data is applied before the views are reset. The
            // conversion animation plays only when balanceDiff is positive. The round ribbon gets
            // one more than RecompletionNumber, which is read after the model update.
            return new Flow(token, "Album complete")
                .WithTask(() => _albumAnimator.CompleteAlbumAsync(minigameView, token))
                .WithTask(() => _pickPackShowPopupCommand.ShowAlbumCompletePopupAsync(rewards, controller))
                .WithTask(() => closeTask)
                .WithTask(() => _albumAnimator.CloseAlbumForRecompleteAsync(minigameView, token))
                .WithVoid(() => minigameView.Album.UpdateData(_context.Stages))
                .WithTask(() => _pickPackShowPopupCommand.ShowRecompletePopupAsync(controller.ViewContext, token))
                .WithVoid(() => _context.UpdateMinigameModel(recompletionModel.UpdatedData))
                .WithTask(() => ResetMinigameViewAsync(minigameView, token))
                .WithTask(
                    () => _duplicateConversionAnimator.AnimateAsync(minigameView, duplicatePack, balanceDiff, token),
                    () => balanceDiff > 0)
                .WithVoid(() => minigameView.Timer.Hide(true))
                .WithVoid(() => minigameView.ShowDashboardAsync(token))
                .WithVoid(() => minigameView.ShowRoundRibbonAsync(_context.RecompletionNumber + 1, token))
                .WithTask(() => minigameView.ShowPacksAsync(token))
                .WithVoid(minigameView.ShowPackScreenButtons)
                .Run();
        }

        /// <summary>
        /// Rebuilds the views cache first, then album data, the stage indicators that have a
        /// matching stage id, all packs from the context, and finally event rewards. The method
        /// stops after any awaited step whose token has been cancelled.
        /// </summary>
        private async Task ResetMinigameViewAsync(IMinigameView minigameView, CancellationToken token)
        {
            await _setupAlbumCommand.SetupViewsCacheAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            minigameView.Album.UpdateData(_context.Stages);

            foreach (var stageModel in _context.Stages)
            {
                if (minigameView.StageIndicators.TryGetValue(stageModel.Id, out var stageIndicator))
                {
                    stageIndicator.SetData(stageModel);
                }
            }

            await UpdatePacksProgressAsync(minigameView, _context.Packs, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _setupRewardsComponentCommand.ExecuteAsync(
                minigameView.EventRewardComponent, _context.EventRewards, token
                );
        }
    }
}
