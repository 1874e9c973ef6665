/*
 * Shows the pirate feature bar in the room's top rank layout and flies finished barrels from the
 * bingo cards into it. OnStart subscribes to card loading and to replayed completed-barrel
 * messages, then builds the bar. The per-card progress controllers need both the bar and the card
 * list, so whichever of ShowBarAsync or OnBingoCardsLoaded finishes second creates them.
 * Completed-barrel messages only fill the fly queue; the actual flight starts when HandleEvent
 * receives a PirateBarrelReachedFeatureBarEvent. That flight adds the barrel's value to a local
 * progress copy and cancels any earlier fill animation. OnStop undoes the subscriptions, removes
 * the card controllers and hides the bar.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Communication.Services;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.FeatureBar.Views;
using BB.Bingo.RoomModules.Pirate.Powerup.Views;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;
using BB.Commands;
using BB.Controllers;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.Pirate.FeatureBar
{
    internal class PirateFeatureBarController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPirateViewsFactory _viewsFactory;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly IPirateInfoProvider _infoProvider;
        private readonly IPirateSoundPlayer _pirateSoundPlayer;
        private readonly Func<IPiratePowerUpCardEffectView, IPirateCardProgressAnimationContext> _cardProgressAnimationContextFactory;
        private readonly IPiratePathResolver _piratePathResolver;
        private readonly IPirateAnimator _pirateAnimator;
        private readonly IPirateBarrelFlyQueue _pirateBarrelFlyQueue;
        private readonly IPirateCommunicationService _pirateCommunicationService;
        private readonly Func<IRoundPromoBadgeViewPresenter> _promoBadgeViewPresenterFactory;
        /// <summary>
        /// One controller per loaded card, in card order; stays null until
        /// CreateBarrelCardProgressControllersAsync succeeds.
        /// </summary>
        private PirateBarrelCardProgressController[] _barrelCardProgressControllers;
        private RankPanelItemModel _barItemModel;
        /// <summary>
        /// Local running total shown on the bar, seeded in ShowBarAsync and never above
        /// _currentProgressBarSize.
        /// </summary>
        private int _currentProgressBarValue;
        /// <summary>
        /// Set once the completion animation has started, so it never plays twice.
        /// </summary>
        private bool _isProgressCompleted;
        /// <summary>
        /// A single source reused for every barrel; Cancel stops the running fill animation and
        /// Token then hands out a new token for the next one.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _progressIncreasingCancellationTokenSource;
        private IRoundPromoBadgeViewPresenter _roundPromoBadgeViewPresenter;
        private int _currentProgressBarSize;
        /// <summary>
        /// Kept so that card controllers can still be created if the cards arrive before the bar
        /// view.
        /// </summary>
        private IReadOnlyList<IBingoCard> _bingoCards;

        public PirateFeatureBarController(
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand,
            IPirateViewsFactory viewsFactory,
            IBingoRoomLayoutView layoutView,
            IPirateInfoProvider infoProvider,
            IPirateSoundPlayer pirateSoundPlayer,
            Func<IPiratePowerUpCardEffectView, IPirateCardProgressAnimationContext> cardProgressAnimationContextFactory,
            IPiratePathResolver piratePathResolver,
            IPirateAnimator pirateAnimator,
            IPirateBarrelFlyQueue pirateBarrelFlyQueue,
            IPirateCommunicationService pirateCommunicationService,
            Func<IRoundPromoBadgeViewPresenter> promoBadgeViewPresenterFactory)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _viewsFactory = viewsFactory;
            _layoutView = layoutView;
            _infoProvider = infoProvider;
            _pirateSoundPlayer = pirateSoundPlayer;
            _cardProgressAnimationContextFactory = cardProgressAnimationContextFactory;
            _piratePathResolver = piratePathResolver;
            _pirateAnimator = pirateAnimator;
            _pirateBarrelFlyQueue = pirateBarrelFlyQueue;
            _pirateCommunicationService = pirateCommunicationService;
            _promoBadgeViewPresenterFactory = promoBadgeViewPresenterFactory;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Only valid while BarShown is true, because _barItemModel is null before the bar is added
        /// and after HideBar.
        /// </summary>
        private IPirateFeatureBarView BarView => (IPirateFeatureBarView)_barItemModel.View;

        /// <summary>
        /// Used as the guard for both card-controller creation and hiding.
        /// </summary>
        private bool BarShown => _barItemModel != null;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Being async void, OnStart returns at its first await, so the controller is already
        /// running while the bar view is still loading.
        /// </summary>
        protected override async void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _pirateCommunicationService.PirateCompletedBarrelsReceived.SubscribeWithReplay(OnBarrelCompleted);
            // Linked to StopToken, so stopping the controller also cancels any running progress
            // animation.
            _progressIncreasingCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);
            await ShowBarAsync();
        }

        protected override void OnStop()
        {
            // Mirrors the two subscriptions made in OnStart.
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _pirateCommunicationService.PirateCompletedBarrelsReceived.Unsubscribe(OnBarrelCompleted);
            
            // The field stays null if cards never loaded or creation was cancelled.
            if (!_barrelCardProgressControllers.IsNullOrEmpty())
            {
                _barrelCardProgressControllers.ForEach(c => RemoveController(c));
            }
            
            if (BarShown)
            {
                HideBar();
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Returning true marks the barrel event as handled here; every other event falls through
        /// to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case PirateBarrelReachedFeatureBarEvent barrelReachedEvent:
                    OnBarrelFilled(barrelReachedEvent);
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Cards are stored before creation starts so that ShowBarAsync can pick them up if the bar
        /// is not shown yet.
        /// </summary>
        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            _bingoCards = cards;
            await CreateBarrelCardProgressControllersAsync();
        }

        private async Task CreateBarrelCardProgressControllersAsync()
        {
            // Cards can load before the bar view exists; in that case creation is deferred until
            // the bar is shown.
            if (!BarShown)
            {
                return;
            }

            // The effect view is created once per creation pass and shared through the animation
            // context below.
            OperationResult<IPiratePowerUpCardEffectView> createCardEffectResult = await _viewsFactory.CreatePowerUpCardEffectViewAsync(StopToken);
            if (createCardEffectResult.IsCancelled)
            {
                return;
            }

            IPiratePowerUpCardEffectView cardEffectView = createCardEffectResult.Result;
            // The controller may have been stopped while the view loaded; the new view is disposed
            // because nothing would own it otherwise.
            if (IsControllerDead)
            {
                cardEffectView.Dispose();
                return;
            }

            // One animation context is shared by every card controller, so effect shows on all
            // cards go through one view.
            IPirateCardProgressAnimationContext animationContext = _cardProgressAnimationContextFactory(cardEffectView);
            
            // The factories are deferred so the transaction helper controls when each creation
            // starts and can dispose the finished ones on failure.
            Func<Task<OperationResult<PirateBarrelCardProgressController>>>[] creationOperations = 
                new Func<Task<OperationResult<PirateBarrelCardProgressController>>>[_bingoCards.Count];
            for (int i = 0; i < _bingoCards.Count; i++)
            {
                IBingoCard bingoCard = _bingoCards[i];
                // bingoCard is a per-iteration local, so each lambda captures its own card rather
                // than the loop index.
                creationOperations[i] = () => _createControllerCommand.CreateControllerAsync<PirateBarrelCardProgressController, PirateBarrelCardProgressController.Parameters>(
                    new PirateBarrelCardProgressController.Parameters(bingoCard, animationContext),
                    cancellationToken: StopToken);
            }

            // Either all card controllers are created or the ones already built are disposed. This
            // keeps the array from ever being partly filled.
            OperationResult<PirateBarrelCardProgressController[]> createBarrelsControllersResult =
                await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, creationOperations);
            if (createBarrelsControllersResult.IsCancelled)
            {
                return;
            }
            
            // Only a complete result is stored, which is what the null-or-empty check in OnStop
            // relies on.
            _barrelCardProgressControllers = createBarrelsControllersResult.Result;

            foreach (PirateBarrelCardProgressController controller in _barrelCardProgressControllers)
            {
                // Registered as child controllers so that OnStop can remove each of them with
                // RemoveController.
                AddController(controller);
            }
        }

        private async Task ShowBarAsync()
        {
            // Seeds the local progress from the round model. Later barrels add to this copy, not
            // to the model.
            _currentProgressBarValue = _infoProvider.RoundModel.RoundBar.ProgressBarValue;
            // Size and value are read once; later changes to the round model are not picked up by
            // this controller.
            _currentProgressBarSize = _infoProvider.RoundModel.RoundBar.ProgressBarSize;
            OperationResult<IPirateFeatureBarView> createOperatioResult = await _viewsFactory.CreateFeatureBarViewAsync(StopToken);
            
            if (createOperatioResult.IsCancelled)
            {
                return;
            }

            IPirateFeatureBarView view = createOperatioResult.Result;

            // Same pattern as for the card effect view: if the controller stopped during loading,
            // the fresh view is disposed and the bar is never added.
            if (IsControllerDead)
            {
                view.Dispose();
                return;
            }
            
            _barItemModel = new RankPanelItemModel(view, TopRankPanelPriority.RoomModuleItem);
            // The bar item goes into the top rank panel at the room-module priority; if it cannot
            // be added, the controller throws a BingoGameException instead of running without a
            // bar.
            if (!_layoutView.GetView<IRankView>().TryAddToTopLayotuItem(_barItemModel))
            {
                throw new BingoGameException($"Can't add [{_barItemModel.View.GetType().Name}] bar item to top list layout!");
            }

            // Card controllers are created in parallel with the promo badge and awaited only at
            // the end. When the cards are still missing, OnBingoCardsLoaded creates them later.
            Task createBarrelsTask = _bingoCards != null ? CreateBarrelCardProgressControllersAsync() : Task.CompletedTask;

            // The promo badge is hosted inside the bar content, so the bar must exist before the
            // presenter is created.
            PromoTimerHolderComponent promoTimerHolderComponent = new PromoTimerHolderComponent(BarView.Content);
            _roundPromoBadgeViewPresenter = _promoBadgeViewPresenterFactory();
            await _roundPromoBadgeViewPresenter.PresentAtAsync(promoTimerHolderComponent, StopToken);
            await createBarrelsTask;
        }

        private void HideBar()
        {
            // Disposes the badge before the bar view that hosts it.
            _roundPromoBadgeViewPresenter.Dispose();
            _roundPromoBadgeViewPresenter = null;
            
            // The item is removed from the layout before its view is disposed, so the layout never
            // holds a disposed view.
            if (!_layoutView.GetView<IRankView>().TryRemoveItemFromTopLayout(_barItemModel))
            {
                throw new BingoGameException($"Can't remove [{_barItemModel.View.GetType().Name}] bar item from top list layout!");
            }

            _barItemModel.View.Dispose();
            _barItemModel = null;
        }

        /// <summary>
        /// Each barrel runs its own ordered flow: sound, transform, queued fly-out, prepare, fly
        /// while the next barrel is created, detach, raise progress. Fake barrels get the super
        /// visuals.
        /// </summary>
        private async void OnBarrelFilled(PirateBarrelReachedFeatureBarEvent eventModel)
        {
            bool isSuperBarrel =
                eventModel.BarrelModel.type.In(PirateBarrelType.Fake, PirateBarrelType.Super);

            // Every step receives StopToken, so stopping the controller ends the remaining steps.
            // BarView is read only when the fly step runs, which means the bar must still be shown
            // at that point. The next barrel on the card is created while the current one flies.
            await new Flow(StopToken, nameof(PirateFeatureBarController) + " : " + nameof(OnBarrelFilled))
                .WithVoid(() => _pirateSoundPlayer.PlaySound($"sound_barrel{_piratePathResolver.GetSuperSuffix(isSuperBarrel)}_full"))
                .WithTask(() => eventModel.BarrelView.RunTransitionAsync(isSuperBarrel, StopToken))
                .WithTask(() => _pirateBarrelFlyQueue.WaitForFlyOutAsync(eventModel.BarrelModel, eventModel.BarrelView, eventModel.BingoCard.View.FramePulse, StopToken))
                .WithTask(() => eventModel.BarrelView.PrepareToFlyAsync(isSuperBarrel, StopToken))
                .WithTask(() => Task.WhenAll(
                                              eventModel.CreateNextBarrelAction(),
                                              _pirateAnimator.FlyBarrelAsync(eventModel.BingoCard, eventModel.BarrelView, BarView.BarrelTarget, isSuperBarrel, StopToken)))
                .WithVoid(() => eventModel.BarrelView.RemoveFromParent())
                .WithTask(() => IncreaseProgressWithBarrelAsync(eventModel.BarrelModel))
                .Run();
        }

        private async Task IncreaseProgressWithBarrelAsync(PirateCardCompletedBarrelModel completedBarrelModel)
        {
            // Clamped to the bar size. For example, value 8 plus 5 with size 10 gives 10, not 13.
            _currentProgressBarValue = Math.Min(_currentProgressBarValue + completedBarrelModel.value, _currentProgressBarSize);
            // Captured so that a later barrel changing the field does not affect this animation's
            // completion check.
            int progressBarNewValue = _currentProgressBarValue;
            // This overload of GetSuperSuffix takes the barrel type rather than a bool; the
            // fly-finish sound and the fill sound are started together.
            _pirateSoundPlayer.PlaySound($"sound_finish_fly_barrel{_piratePathResolver.GetSuperSuffix(completedBarrelModel.type)}");
            _pirateSoundPlayer.PlaySound("sound_filling_bar");

            // A newer barrel cancels the previous barrel's progress animation. The token is read
            // after the cancel, so this animation gets a fresh one.
            _progressIncreasingCancellationTokenSource.Cancel();
            CancellationToken stopToken = _progressIncreasingCancellationTokenSource.Token;
            
            // The barrel's own value is passed as the animated delta, and the clamped running
            // total as the target.
            await BarView.SetProgressAnimatedAsync(completedBarrelModel.value, progressBarNewValue, completedBarrelModel.type, stopToken);
            // A cancelled animation skips the completion check; the barrel that cancelled it does
            // that check with its own captured value.
            if (stopToken.IsCancellationRequested)
            {
                return;
            }
            
            // The completion sound and animation play once per controller lifetime, and only when
            // this barrel's animation reached the full size without being cancelled.
            if (IsControllerAlive && !_isProgressCompleted && progressBarNewValue == _currentProgressBarSize)
            {
                // For example, with size 10 and value 8, a barrel worth 5 clamps to 10, matches
                // the size and plays the completion. A later barrel also lands on 10, but the flag
                // stops a second completion.
                _isProgressCompleted = true;
                _pirateSoundPlayer.PlaySound("sound_complete_bar");
                await BarView.PlayCompleteAnimationAsync();
            }
        }
    
        /// <summary>
        /// Incoming completed barrels are queued; the replay subscription also delivers barrels
        /// received before the subscription was made.
        /// </summary>
        private void OnBarrelCompleted(PirateCompletedBarrelsModel model)
        {
            // OnBarrelFilled later waits on this same queue through WaitForFlyOutAsync before a
            // barrel may fly out.
            _pirateBarrelFlyQueue.Add(model);
        }
    }
}
