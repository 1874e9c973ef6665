/*
 * Runs the Balloons room module: it loads its asset bundles, then, while started, reacts to room
 * events by attaching and removing two child controllers. A pre-round badge is created over the
 * card-selection rack when the room basis is activated or a round summary starts. That badge is
 * removed when cards are bought or the module is disposed. A round controller is created under
 * Canvas once bingo cards load, and removed when the round summary starts. Both children live in
 * nullable fields, with null meaning nothing is attached.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Balloons.BffBadge;
using BB.Bingo.RoomModules.Balloons.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.Balloons.Round;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Balloons
{
    internal class BalloonsModuleController : ModuleControllerBase
    {
        private readonly ILoader _moduleAssetsLoader;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBalloonsInfoProvider _infoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        private ControllerBase _balloonsRoundController;
        private BalloonsPreGameBffBadgeController _preGameBadgeController;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        public BalloonsModuleController(
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            BingoEventAggregator bingoEventAggregator,
            IBalloonsInfoProvider infoProvider,
            IBalloonsPathResolver pathResolver,
            ICreateControllerCommand createControllerCommand,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView
        )
        {
            // The loader is bound to this module's id and to the bundle paths from the resolver,
            // and is used only by OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(infoProvider.Id)
                .WithBundlesContainer(pathResolver)
                .Build();

            _bingoEventAggregator = bingoEventAggregator;
            _infoProvider = infoProvider;
            _createControllerCommand = createControllerCommand;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // If the token is cancelled after the base load, the asset download is skipped and the
            // method returns without throwing.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // OnStop removes exactly these three handlers, so any subscription added here needs a
            // matching unsubscribe there.
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
        }

        protected override void OnDispose()
        {
            DeactivatePreRoundBffBadge();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Returning true reports the activation as handled and skips base handling; other
                // events fall through to the base class.
                case RoomBasisWasActivated roomActivatedEvent:
                    ActivatePreRoundBadge();
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OnCardsBuying(int _)
        {
            DeactivatePreRoundBffBadge();
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> _)
        {
            // Each loaded card set creates a fresh round controller parented to Canvas and stores
            // it for DeactivateRound.
            ActivateRound();
        }

        private void OnRoundSummaryStarted()
        {
            // The badge is shown again for the next pre-round phase while the finished round's
            // controller is detached.
            ActivatePreRoundBadge();
            DeactivateRound();
        }

        private void ActivateRound()
        {
            _balloonsRoundController = _createControllerCommand.CreateAndAddController<BalloonsRoundController>(
                this,
                viewContext: ViewContext,
                parent: Canvas
            );
        }

        private void DeactivateRound()
        {
            this.RemoveIfNotNull(_balloonsRoundController);
            // Resetting to null marks that no round controller is attached.
            _balloonsRoundController = null;
        }

        private void ActivatePreRoundBadge()
        {
            // Both the BFF module and this module's widget configuration must be on; otherwise no
            // badge is created and any existing one stays as it is.
            if (_bffModuleInfoProvider.IsActive && _infoProvider.IsBffWidgetConfigured)
            {
                // Each call removes an existing badge before creating a new one, so repeated
                // activation before a card purchase leaves only one attached.
                DeactivatePreRoundBffBadge();
                // The badge is parented to the placeholder over the card-selection rack in the
                // purchase bundles view.
                _preGameBadgeController = _createControllerCommand.CreateAndAddController<BalloonsPreGameBffBadgeController>(
                    this,
                    viewContext: ViewContext,
                    parent: _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder()
                );
            }
        }

        private void DeactivatePreRoundBffBadge()
        {
            // This is shared by card buying, summary restarts and disposal; clearing the field
            // lets the next activation start from an empty slot.
            this.RemoveIfNotNull(_preGameBadgeController);
            _preGameBadgeController = null;
        }
    }
}
