/*
 * Three controllers for the duel card area. PvpOpponentCardController builds the opponent's card
 * view, applies its squares without animation using the duel's server start time, then plays each
 * server update with animation and blocks or unblocks the card on duel events.
 * PvpSquaresAnimationsController plays a bad-daub animation on a clicked square.
 * PvpUserCardAnimationsController turns bingo results and user blocking into views on the canvas.
 * A bad bingo goes through PvpUserInputBlockingManager and then the UserBlocked event. Each
 * handler subscribed on card loading or start is removed again on card unloading or stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.MonosyneExt;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    #region Types

    #region Internal

    #region Classes

    /// <summary>
    /// Fills in the PvpCardControllerBase hooks for the opponent's card: how its view is built, and
    /// which duel events update, block or unblock it.
    /// </summary>
    internal class PvpOpponentCardController : PvpCardControllerBase
    {
        #region Fields

        /// <summary>
        /// Every updater gets each batch of squares, and the updaters run concurrently in
        /// AnimateSquaresAsync.
        /// </summary>
        private readonly IPvpOpponentCardUpdater[] _cardUpdaters;
        private readonly IPvpCardViewsFactory _cardViewsFactory;
        private readonly IPvpDataContext _context;

        #endregion

        public PvpOpponentCardController(PvpCardControllerParameters parameters,
            PvpEventAggregator eventAggregator,
            IPvpOpponentCardUpdater[] cardUpdaters,
            IPvpCardViewsFactory cardViewsFactory,
            PvpCardsEventAggregator cardsEventAggregator,
            IPvpOpponentCardComponent cardComponent,
            IPvpDataContext context)
            : base(parameters, eventAggregator, cardsEventAggregator, cardComponent)
        {
            _cardUpdaters = cardUpdaters;
            _cardViewsFactory = cardViewsFactory;
            _context = context;
        }

        #region Methods

        /// <summary>
        /// The extra task runs on the created view and applies every square of Parameters.Card with
        /// withAnimation false. It uses the duel's server start time as the update time, so the
        /// first state shows at once. AsCovariantAsync converts the typed result to the
        /// IPvpCardView result that the base signature needs.
        /// </summary>
        protected override Task<IOperationResult<IPvpCardView>> CreateCardViewAsync()
        {
            return new ViewFactoryFlow<IPvpOpponentCardView>(
                    () => _cardViewsFactory.CreateOpponentCardViewAsync(Parameters.Card, StopToken),
                    StopToken,
                    "Create opponent card")
                .WithTask(v => AnimateSquaresAsync(
                    Parameters.Card.Squares, 
                    v, 
                    _context.Event.CurrentDuel.ServerDuelStartTime,
                    false))
                .RunAsync()
                .AsCovariantAsync<IPvpCardView, IPvpOpponentCardView>();
        }

        /// <summary>
        /// Each Subscribe here has a matching Unsubscribe in OnCardUnloading. Adding one without
        /// the other would leave a handler attached after the card unloads.
        /// </summary>
        protected override void OnCardLoading()
        {
            EventAggregator.Duel.OpponentCardUpdated.Subscribe(OnOpponentCardUpdatedAsync);
            EventAggregator.Duel.OpponentBingoCalled.Subscribe(OnBingoCalledAsync);
            EventAggregator.Duel.BlockOpponentRequested.Subscribe(OnBlockOpponentRequested);
            EventAggregator.Duel.UnblockOpponentRequested.Subscribe(OnUnblockOpponentRequested);
        }

        protected override void OnCardUnloading()
        {
            EventAggregator.Duel.OpponentCardUpdated.Unsubscribe(OnOpponentCardUpdatedAsync);
            EventAggregator.Duel.OpponentBingoCalled.Unsubscribe(OnBingoCalledAsync);
            EventAggregator.Duel.BlockOpponentRequested.Unsubscribe(OnBlockOpponentRequested);
            EventAggregator.Duel.UnblockOpponentRequested.Unsubscribe(OnUnblockOpponentRequested);
        }

        /// <summary>
        /// Batches are applied in order, and each one is awaited before the next starts. For an
        /// update with two collections, all updaters finish the first before any starts the second,
        /// so their animations do not overlap.
        /// </summary>
        private async Task OnOpponentCardUpdatedAsync(PvpUpdatedCardModel card)
        {
            foreach (var updatedSquares in card.UpdatedSquaresCollections.UntilNotCancelled(StopToken))
            {
                await AnimateSquaresAsync(updatedSquares.Squares, CardView, card.UpdateTime, true);
            }
        }

        /// <summary>
        /// Starts every updater at once and completes when all have finished. With an empty updater
        /// array, Task.WhenAll returns an already completed task. If any updater fails, the
        /// combined task faults only after the others complete.
        /// </summary>
        private Task AnimateSquaresAsync(IReadOnlyList<PvpSquareModel> squares, IPvpCardView cardView, DateTime updateTime,
            bool withAnimation)
        {
            return Task.WhenAll(_cardUpdaters.Select(c => c.UpdateAsync(squares, cardView, updateTime, StopToken, withAnimation)));
        }

        /// <summary>
        /// An opponent bingo needs no awaited work. It blocks the opponent card and returns a
        /// completed task to fit the Task-returning handler shape.
        /// </summary>
        private Task OnBingoCalledAsync()
        {
            BlockCards();
            return Task.CompletedTask;
        }

        private void OnBlockOpponentRequested()
        {
            BlockCards();
        }

        private void OnUnblockOpponentRequested()
        {
            UnblockCards();
        }

        #endregion
    }

    /// <summary>
    /// Between OnStart and OnStop, answers each SquareBadDaubRequested event with a bad-daub
    /// animation on that square.
    /// </summary>
    internal class PvpSquaresAnimationsController : ControllerBase
    {
        #region Fields

        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpCardViewsFactory _cardViewsFactory;
        private readonly IPvpSquaresAnimationsComponent _squaresAnimationsComponent;

        #endregion

        public PvpSquaresAnimationsController(PvpEventAggregator eventAggregator,
            IPvpCardViewsFactory cardViewsFactory,
            IPvpSquaresAnimationsComponent squaresAnimationsComponent)
        {
            _eventAggregator = eventAggregator;
            _cardViewsFactory = cardViewsFactory;
            _squaresAnimationsComponent = squaresAnimationsComponent;
        }

        public override bool HasFastInitialization => true;

        #region Methods

        protected override void OnInitialize()
        {
            
        }

        protected override void OnStart()
        {
            _eventAggregator.Duel.SquareBadDaubRequested.Subscribe(OnSquareBadDaubRequestedAsync);
        }

        protected override void OnStop()
        {
            _eventAggregator.Duel.SquareBadDaubRequested.Unsubscribe(OnSquareBadDaubRequestedAsync);
        }

        protected override void OnDispose()
        {
        }
        
        /// <summary>
        /// The square's events are blocked only while the animation view is being created. The
        /// block is released before the animation plays.
        /// </summary>
        private async Task OnSquareBadDaubRequestedAsync(IPvpSquareComponent squareComponent)
        {
            IOperationResult<IPvpOnSquareAnimation> result;
            using (squareComponent.BlockEvents())
            {
                result = await _cardViewsFactory.CreateUserBadDaubViewAsync(StopToken);
                // A cancelled creation is reported upward as error 113005, and nothing is shown.
                if (result.IsCancelled)
                {
                    DispatchBubblingEvent(new PvpErrorEvent(113005, "Square bad daub creation failed"));
                    return;
                }
                
                // The controller can be stopped during the await. In that case the created view is
                // released through DisposeIfCompleted instead of being shown.
                if (IsControllerDead)
                {
                    result.DisposeIfCompleted();
                    return;
                }
            }
            
            // This method owns the view and disposes it once ShowAnimationOnSquareAsync completes
            // or throws.
            using (var squareAnimationView = result.Result)
            {
                await _squaresAnimationsComponent.ShowAnimationOnSquareAsync(squareComponent.Index, squareAnimationView, StopToken);
            }
        }

        #endregion
    }

    /// <summary>
    /// Between OnStart and OnStop, shows views for good, late and bad bingo and for user blocking.
    /// </summary>
    internal class PvpUserCardAnimationsController : ControllerBase
    {
        #region Fields

        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpCardViewsFactory _cardViewsFactory;
        private readonly PvpEventAggregator _eventAggregator;
        private readonly PvpUserInputBlockingManager _userInputBlockingManager;
        private readonly IPvpCardsModuleInfoProvider _cardsModuleInfoProvider;

        /// <summary>
        /// Holds the duel event bus subscriptions made in OnStart; OnStop disposes them.
        /// </summary>
        private IDisposable[] _subscriptions;

        #endregion

        public PvpUserCardAnimationsController(IPvpDuelEventBus duelEventBus,
            IPvpCardViewsFactory cardViewsFactory,
            PvpEventAggregator eventAggregator,
            PvpUserInputBlockingManager userInputBlockingManager,
            IPvpCardsModuleInfoProvider cardsModuleInfoProvider)
        {
            _duelEventBus = duelEventBus;
            _cardViewsFactory = cardViewsFactory;
            _eventAggregator = eventAggregator;
            _userInputBlockingManager = userInputBlockingManager;
            _cardsModuleInfoProvider = cardsModuleInfoProvider;
        }

        public override bool HasFastInitialization => true;

        #region Methods

        protected override void OnInitialize()
        {
            
        }

        /// <summary>
        /// Server DTO callbacks come back as disposables kept in _subscriptions. The aggregator
        /// handlers are removed by Unsubscribe in OnStop.
        /// </summary>
        protected override void OnStart()
        {
            _subscriptions = new[]
                {
                    _duelEventBus.SubscribeCallback<PvpLateBingoDto>(OnLateBingoCalled),
                    _duelEventBus.SubscribeCallback<PvpBadBingoDto>(OnBadBingoCalled)
                };

            _eventAggregator.Duel.UserBlocked.Subscribe(OnUserBlockedAsync);
            _eventAggregator.Duel.GoodBingoCalled.Subscribe(OnGoodBingoCalledAsync);
        }

        protected override void OnStop()
        {
            _subscriptions.DisposeAll();
            _eventAggregator.Duel.UserBlocked.Unsubscribe(OnUserBlockedAsync);
            _eventAggregator.Duel.GoodBingoCalled.Unsubscribe(OnGoodBingoCalledAsync);
        }

        protected override void OnDispose()
        {
        }

        private Task OnGoodBingoCalledAsync()
        {
            return ShowBingoAsync(() => _cardViewsFactory.CreateGoodBingoViewAsync(StopToken));
        }

        /// <summary>
        /// The callback is async void because the bus callback returns void. The input block stays
        /// held until UserBlocked.RaiseAsync completes, and the using then releases it through the
        /// blocking manager.
        /// </summary>
        private async void OnBadBingoCalled(PvpBadBingoDto _)
        {
            using (_userInputBlockingManager.RequestBlock())
            {
                await _eventAggregator.Duel.UserBlocked.RaiseAsync(UserBlockingType.BadBingo);
            }
        }

        /// <summary>
        /// A late bingo uses the same creation and display path as a good bingo, only with a
        /// different view.
        /// </summary>
        private async void OnLateBingoCalled(PvpLateBingoDto _)
        {
            await ShowBingoAsync(() => _cardViewsFactory.CreateLateBingoViewAsync(StopToken));
        }

        /// <summary>
        /// Fog powerup blocking shows no view here. Every other blocking type gets a modal view,
        /// shown for that type's configured duration.
        /// </summary>
        private async Task OnUserBlockedAsync(UserBlockingType blockingType)
        {
            if (blockingType == UserBlockingType.FogPowerup)
                return;

            var result = await _cardViewsFactory.CreateUserBlockedViewAsync(blockingType, StopToken);
            // A cancelled creation is reported as error 113005, the same code used for the other
            // animation failures.
            if (result.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "User blocked animation creation failed"));
                return;
            }

            if (IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            // The usings are disposed in reverse order. The modal registration is removed first,
            // then the view is disposed, both after ShowAsync finishes.
            using (var userBlockedView = result.Result)
            using (Canvas.AddChildModal(userBlockedView))
            {
                var blockingTime = _cardsModuleInfoProvider.Cards.UserBlockingConfig.GetBlockingDuration(blockingType);
                await userBlockedView.ShowAsync(blockingTime, StopToken);
            }
        }

        /// <summary>
        /// Shared by good and late bingo. Unlike the blocked view, the bingo view is added with
        /// AddChild and is not disposed here, so it stays on the canvas after ShowAsync.
        /// </summary>
        private async Task ShowBingoAsync(Func<Task<IOperationResult<IPvpOnCardAnimation>>> createBingoViewFunc)
        {
            var result = await createBingoViewFunc();
            if (result.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "User bingo animation creation failed"));
                return;
            }

            if (IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            var userBingoView = result.Result;
            Canvas.AddChild(userBingoView);
            await userBingoView.ShowAsync();
        }
        
        #endregion
    }
    
    #endregion

    #endregion

    #endregion
}
