/*
 * Runs the Catch and Fire room module. It loads the module's asset bundles and config, shows a
 * pre-round widget between rounds and shows a round side widget during a round, all driven by room
 * events. The base lifecycle sets the order: load reads assets and then config, initialize
 * registers the round badge priority item that gates the side widget, start and stop add and
 * remove the event subscriptions as a pair, and dispose unregisters the item and removes both
 * widgets. Pre-round widget creation is asynchronous and can be cancelled through a shared token
 * source field, so a round start or a tutorial start can stop a creation that is still in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.PreRound;
using BB.Bingo.RoomModules.CatchAndFire.Round;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using BB.Features.Communication.Authentication.Dto;
using Core;

namespace BB.Bingo.RoomModules.CatchAndFire
{
    internal class CatchAndFireModuleController : ModuleControllerBase
    {
        #region Members

        /// <summary>
        /// Every collaborator is injected and kept for the controller's lifetime. The asset loader
        /// is the only field built in the constructor instead of being passed in.
        /// </summary>
        private readonly BB.Bingo.RoomModules.CatchAndFire.Common.ICatchAndFirePathResolver _catchAndFirePathResolver;
        private readonly BB.Bingo.RoomModules.CatchAndFire.Common.ICatchAndFireInfoProvider _catchAndFireInfoProvider;
        private readonly BB.Bingo.Common.Interfaces.ILoader _moduleAssetsLoader;
        private readonly BB.Commands.ICreateControllerCommand _createControllerCommand;
        private readonly BB.Features.ResourceConfig.IResourceConfigLoader _resourceConfigLoader;
        private readonly BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly BB.Bingo.Room.Common.Events.BingoEventAggregator _bingoEventAggregator;
        private readonly BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService _roomPriorityService;

        /// <summary>
        /// Is used by Pre-Round - should be sustained until a Round starts
        /// </summary>
        private BB.Bingo.RoomModules.CatchAndFire.PreRound.CatchAndFirePreRoundProgressWidgetController _preRoundProgressWidgetController;
        /// <summary>
        /// Is used by Pre-Round - should be sustained until a Round starts
        /// </summary>
        private BB.Bingo.RoomModules.CatchAndFire.PreRound.CatchAndFirePreRoundBffWidgetController _preRoundBffWidgetController;
        /// <summary>
        /// Is used by Pre-Round - should be sustained until a Round starts
        /// </summary>
        private System.Threading.CancellationTokenSource _createPreRoundProgressWidgetControllerTokenSource;
        /// <summary>
        /// Is used by Round - runs until a Round ends
        /// </summary>
        private BB.Bingo.RoomModules.CatchAndFire.Round.CatchAndFireRoundSideWidgetController _roundSideWidgetController;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose.
        /// ActivateRoundSideWidgetController creates the side widget only while the priority
        /// service reports this item as top priority.
        /// </summary>
        private BB.Bingo.Common.PriorityItemsService.ObservablePriorityItem<BB.Bingo.Room.Common.PriorityService.PrioritySets.RoundBadgePriority> _roundBadgePriorityItem;

        #endregion

        #region Constructors

        public CatchAndFireModuleController(
            BB.Bingo.Room.Modules.Common.IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            BB.Bingo.RoomModules.CatchAndFire.Common.ICatchAndFirePathResolver catchAndFirePathResolver,
            BB.Commands.ICreateControllerCommand createControllerCommand,
            BB.Features.ResourceConfig.IResourceConfigLoader resourceConfigLoader,
            BB.Bingo.Room.Common.Events.BingoEventAggregator bingoEventAggregator,
            BB.Bingo.RoomModules.CatchAndFire.Common.ICatchAndFireInfoProvider catchAndFireInfoProvider,
            BB.Bingo.Room.Common.Layout.IBingoRoomLayoutView bingoRoomLayoutView,
            BB.Bingo.RoomBasis.Bff.Common.IBffModuleInfoProvider bffModuleInfoProvider,
            BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService roomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _catchAndFireInfoProvider = catchAndFireInfoProvider;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _roomPriorityService = roomPriorityService;
            _catchAndFirePathResolver = catchAndFirePathResolver;
            _resourceConfigLoader = resourceConfigLoader;

            // The loader is scoped to this module's Id and gets both bundle lists from the path
            // resolver. OnLoadAsync runs it before the config is read.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(catchAndFireInfoProvider.Id)
                                                           .WithOptionalBundles(catchAndFirePathResolver.GetOptionalBundleIds())
                                                           .WithMandatoryBundles(catchAndFirePathResolver.GetMandatoryBundleIds())
                                                           .Build();
        }

        #endregion

        #region Properties

        public override bool HasFastInitialization => true;
        /// <summary>
        /// Pre-round widgets are not created while the BFF info provider reports a tutorial in
        /// progress. The tutorial start and completion handlers remove the widgets and then
        /// recreate them around that period.
        /// </summary>
        private bool IsPreRoundWidgetEnabled => !_bffModuleInfoProvider.IsTutorialInProgress;

        #endregion

        #region IController

        protected override async System.Threading.Tasks.Task OnLoadAsync(System.Threading.CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Each await is followed by a cancellation check, so a stop during loading skips the
            // steps that remain.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            var configLoadResult = await _resourceConfigLoader.GetConfigAsync<CatchAndFireConfig>(_catchAndFirePathResolver.ResolveConfigPath(), token);
            // A result that is not completed falls back to CatchAndFireConfig.Default, so Config
            // is set on every path that gets this far, including a cancellation during the config
            // request.
            var config = configLoadResult.IsCompleted ? configLoadResult.Result : CatchAndFireConfig.Default;

            _catchAndFireInfoProvider.Config = config;
        }

        protected override void OnInitialize()
        {
            // The item is registered under the "RoundBadge" key with CatchAndFire's priority. How
            // it ranks against other items decides whether the side widget appears.
            _roundBadgePriorityItem = _roomPriorityService.RegisterItemFor("RoundBadge",
                                                                           RoundBadgePriority.CatchAndFire);
        }

        protected override void OnStart()
        {
            // Each subscription here has a matching Unsubscribe in OnStop, so a new handler has to
            // be added to both methods.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
        }

        protected override void OnDispose()
        {
            // Unregisters the badge item first. It then removes any pre-round widgets, which also
            // cancels a creation in progress, and removes the side widget.
            _roomPriorityService.UnregisterItem(_roundBadgePriorityItem);

            DeactivatePreRoundWidgetController();
            DeactivateRoundSideWidgetController();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Returning true marks RoomBasisWasActivated as handled here, so the base
                // HandleEvent does not receive it.
                case RoomBasisWasActivated _:
                    ActivatePreRoundWidgetController();
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The pre-round widget appears when a summary completes or a tutorial completes, and is
        /// removed when a round starts or a tutorial starts. The side widget lives from card load
        /// until the next summary starts.
        /// </summary>
        private void OnRoundSummaryCompleted() => ActivatePreRoundWidgetController();
        private void OnPurchaseBundlesTutorialCompleted() => ActivatePreRoundWidgetController();
        private void OnPurchaseBundlesTutorialStarted() => DeactivatePreRoundWidgetController();
        private void OnUserRoundStarting() => DeactivatePreRoundWidgetController();
        private void OnRoundSummaryStarted() => DeactivateRoundSideWidgetController();
        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards) => ActivateRoundSideWidgetController(cards);

        #endregion

        #region Module Implementation

        /// <summary>
        /// This method is called when Room basis scene has been activated
        /// </summary>
        private async void ActivatePreRoundWidgetController()
        {
            if (!IsPreRoundWidgetEnabled)
            {
                return;
            }

            // The field is set for the whole await so that a deactivation during creation can
            // cancel it; before the source is disposed it is cleared, unless a later run replaced
            // it, so Cancel is never called on a disposed source.
            _createPreRoundProgressWidgetControllerTokenSource?.Cancel();
            using (var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                _createPreRoundProgressWidgetControllerTokenSource = tokenSource;
                // Only the two listed widget types create anything. Any other value leaves both
                // pre-round widget fields unchanged.
                switch (_catchAndFireInfoProvider.InfoModel.PreRoundWidgetType)
                {
                    case PreRoundWidgetType.NativeScroller:
                        // The scroller widget is parented to the root Canvas, and the progress bar
                        // goes under the layout's over-room mid placeholder.
                        await ActivatePreRoundBffWidgetControllerAsync(tokenSource.Token);
                        break;
                    case PreRoundWidgetType.SimpleProgressBar:
                        await ActivatePreRoundProgressWidgetControllerAsync(tokenSource.Token);
                        break;
                }

                if (_createPreRoundProgressWidgetControllerTokenSource == tokenSource)
                {
                    _createPreRoundProgressWidgetControllerTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Creates the progress bar widget and stores it only when the result is completed. A
        /// creation cancelled by a deactivation is dropped, and the field keeps its previous value.
        /// </summary>
        private async Task ActivatePreRoundProgressWidgetControllerAsync(CancellationToken token)
        {
            var createResult = await _createControllerCommand.CreateControllerAsync<CatchAndFirePreRoundProgressWidgetController>(viewContext: ViewContext,
                                                                                                                                   parent: _bingoRoomLayoutView.OverRoomMidPlaceholder,
                                                                                                                                   cancellationToken: token);

            if (createResult.IsCompleted)
            {
                _preRoundProgressWidgetController = createResult.Result;
                AddController(_preRoundProgressWidgetController);
            }
        }

        /// <summary>
        /// Same flow as the progress bar variant, but for the scroller widget, which is parented to
        /// Canvas.
        /// </summary>
        private async Task ActivatePreRoundBffWidgetControllerAsync(CancellationToken token)
        {
            var createResult = await _createControllerCommand.CreateControllerAsync<CatchAndFirePreRoundBffWidgetController>(viewContext: ViewContext,
                                                                                                                             parent: Canvas,
                                                                                                                             cancellationToken: token);

            if (createResult.IsCompleted)
            {
                _preRoundBffWidgetController = createResult.Result;
                AddController(_preRoundBffWidgetController);
            }
        }

        /// <summary>
        /// This method is called when a Round is activated
        /// </summary>
        private void ActivateRoundSideWidgetController(IReadOnlyCollection<IBingoCard> cards)
        {
            // Both checks must pass: the badge item must be top priority, and the round model must
            // report the widget as active. Otherwise no side widget is created for this round.
            if (_roomPriorityService.IsTopPriority(_roundBadgePriorityItem) && _catchAndFireInfoProvider.RoundModel.IsRoundWidgetActive)
            {
                var createParameters = new CatchAndFireRoundSideWidgetController.Parameters(cards);
                // Unlike the pre-round widgets, this one is created synchronously. The cards from
                // BingoCardsLoaded are passed in through its parameters.
                _roundSideWidgetController = _createControllerCommand.CreateAndAddController<CatchAndFireRoundSideWidgetController,CatchAndFireRoundSideWidgetController.Parameters>(parent: this,
                                                                                                                                                                                         createParameters: createParameters,
                                                                                                                                                                                         onCreate: null,
                                                                                                                                                                                         viewContext: ViewContext,
                                                                                                                                                                                         canvas: Canvas);
            }
        }

        private void DeactivatePreRoundWidgetController()
        {
            // Cancelling first stops a creation that is still running from adding a widget after
            // this removal.
            _createPreRoundProgressWidgetControllerTokenSource?.Cancel();

            this.RemoveIfNotNull(_preRoundProgressWidgetController);
            this.RemoveIfNotNull(_preRoundBffWidgetController);

            // Clearing the fields means a later deactivation or OnDispose hands null to
            // RemoveIfNotNull.
            _preRoundProgressWidgetController = null;
            _preRoundBffWidgetController = null;
        }

        private void DeactivateRoundSideWidgetController()
        {
            this.RemoveIfNotNull(_roundSideWidgetController);
            // Cleared so that the next BingoCardsLoaded starts from an empty field and OnDispose
            // does not remove the widget a second time.
            _roundSideWidgetController = null;
        }
        
        #endregion
    }
}
