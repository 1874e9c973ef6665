/*
 * Drives the user's own card. It builds the view with the initial squares applied without
 * animation, then listens for clicks on every square. Each click is ignored, treated as a bad
 * daub, or turned into a SquareDaubRequested event. Server card updates are replayed batch by
 * batch with animation. The card is blocked on user blocking, good bingo and late bingo, and its
 * input follows the state events raised by PvpUserInputBlockingManager. Subscriptions and click
 * handlers added in OnCardLoading are removed in OnCardUnloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Models;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using XLog;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpUserCardController : PvpCardControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpUserCardController));

        #region Fields

        private readonly PvpUserInputBlockingManager _userInputBlockingManager;
        private readonly IPvpUserCardUpdater[] _cardUpdaters;
        private readonly IPvpCardViewsFactory _cardViewsFactory;
        private readonly IPvpBallCaller _ballCaller;
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpBadDaubProcessor _badDaubProcessor;
        private readonly IPvpDataContext _context;

        /// <summary>
        /// Keeps the cast view so the same instance is used to detach click handlers and to block
        /// events.
        /// </summary>
        private IPvpUserCardView _userCardView;

        private System.IDisposable[] _subscriptions;

        #endregion

        public PvpUserCardController(PvpUserInputBlockingManager userInputBlockingManager, 
            PvpCardControllerParameters parameters, 
            PvpEventAggregator eventAggregator,
            IPvpUserCardUpdater[] cardUpdaters, 
            IPvpCardViewsFactory cardViewsFactory,
            IPvpBallCaller ballCaller,
            IPvpDuelEventBus duelEventBus,
            IPvpBadDaubProcessor badDaubProcessor,
            PvpCardsEventAggregator cardsEventAggregator,
            IPvpUserCardComponent cardComponent,
            IPvpDataContext context)
            : base(parameters, eventAggregator, cardsEventAggregator, cardComponent)
        {
            _userInputBlockingManager = userInputBlockingManager;
            _cardUpdaters = cardUpdaters;
            _cardViewsFactory = cardViewsFactory;
            _ballCaller = ballCaller;
            _duelEventBus = duelEventBus;
            _badDaubProcessor = badDaubProcessor;
            _context = context;
        }

        #region Methods
        
        protected override Task<IOperationResult<IPvpCardView>> CreateCardViewAsync()
        {
            return new ViewFactoryFlow<IPvpUserCardView>(
                    () => _cardViewsFactory.CreateUserCardViewAsync(Parameters.Card, StopToken),
                    StopToken,
                    "Create user card")
                .WithTask(v => AnimateSquaresAsync(
                    Parameters.Card.Squares, 
                    v, 
                    _context.Event.CurrentDuel.ServerDuelStartTime,
                    false))
                .RunAsync()
                .AsCovariantAsync<IPvpCardView, IPvpUserCardView>();
        }

        protected override void OnCardLoading()
        {
            // Bus callbacks come back as disposables, and OnCardUnloading disposes them together.
            _subscriptions = new []
            {
                _duelEventBus.SubscribeCallback<PvpLateBingoDto>(OnLateBingoCalled),
                _duelEventBus.SubscribeCallback<PvpUserInputStateChangedEvent>(OnUserInputStateChanged)
            };
            
            EventAggregator.Duel.UserCardUpdated.Subscribe(OnUserCardUpdatedAsync);
            EventAggregator.Duel.UserBlocked.Subscribe(OnUserBlockedAsync);
            EventAggregator.Duel.GoodBingoCalled.Subscribe(OnBingoCalledAsync);
            
            // The cast throws InvalidCastException if CardView is not an IPvpUserCardView.
            _userCardView = (IPvpUserCardView)CardView;
            _userCardView.Squares.ForEach(x => x.Clicked += OnSquareClicked);
        }

        protected override void OnCardUnloading()
        {
            _subscriptions.DisposeAll();
            EventAggregator.Duel.UserCardUpdated.Unsubscribe(OnUserCardUpdatedAsync);
            EventAggregator.Duel.UserBlocked.Unsubscribe(OnUserBlockedAsync);
            EventAggregator.Duel.GoodBingoCalled.Unsubscribe(OnBingoCalledAsync);
            
            _userCardView.Squares.ForEach(x => x.Clicked -= OnSquareClicked);
        }

        /// <summary>
        /// Decision order: a square that can't be daubed is ignored. A square whose ball isn't
        /// pushed yet becomes a bad daub, unless it has the Mole modifier. Anything else raises a
        /// daub request. Example: clicking a square with ball 7 before ball 7 is pushed, with no
        /// Mole modifier, starts a bad daub.
        /// </summary>
        private void OnSquareClicked(int index)
        {
            Log.Debug($"{nameof(OnSquareClicked)}: {index}");

            var square = Parameters.Card.FindSquareByIndex(index);
            if (!square.CanBeDaubed())
            {
                Log.Debug($"{index} is already daubed, {square.Modifier}");
                return;
            }
            
            Log.Debug($"{index} is not daubed, {square.Modifier}");

            if (!_ballCaller.IsBallPushed(square.BallNumber) && square.Modifier.Type != PvpSquareModifier.Mole)
            {
                Log.Debug($"{square.BallNumber} ball is not pushed yet. Raising bad daub");
                // First throws if no square component has this index.
                var squareComponent = CardView.Squares.First(s => s.Index == index);
                // The returned task isn't awaited, so the click handler returns at once while
                // bad-daub processing continues.
                _badDaubProcessor.ProcessBadDaubAsync(squareComponent, StopToken);
                return;
            }

            var squareDaubedModel = new PvpSquareDaubedModel(square.Index, square.BallNumber);
            EventAggregator.Duel.SquareDaubRequested.Raise(squareDaubedModel);
            
            Log.Debug("SquareDaubRequested");
        }

        /// <summary>
        /// After each batch the controller is checked. If it has died, the remaining batches are
        /// skipped, and no updater starts on a card that is being unloaded.
        /// </summary>
        private async Task OnUserCardUpdatedAsync(PvpUpdatedCardModel updatedCard)
        {
            foreach (var updatedSquares in updatedCard.UpdatedSquaresCollections)
            {
                await AnimateSquaresAsync(updatedSquares.Squares, CardView, updatedCard.UpdateTime, true);

                if (IsControllerDead)
                    return;
            }
        }

        private Task AnimateSquaresAsync(IReadOnlyList<PvpSquareModel> squares, IPvpCardView cardView, DateTime updateTime,
            bool withAnimation)
        {
            return Task.WhenAll(_cardUpdaters.Select(c => c.UpdateAsync(squares, cardView, updateTime, StopToken, withAnimation)));
        }
        
        /// <summary>
        /// A blocked state only blocks the view's events. An unblocked state calls UnblockCards.
        /// </summary>
        private void OnUserInputStateChanged(PvpUserInputStateChangedEvent e)
        {
            if (e.IsBlocked)
            {
                _userCardView.BlockEvents();
            }
            else
            {
                UnblockCards();
            }
        }

        private Task OnUserBlockedAsync(UserBlockingType _)
        {
            BlockCards();
            return Task.CompletedTask;
        }

        private Task OnBingoCalledAsync()
        {
            BlockCards();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Any late bingo from the server blocks the card right away.
        /// </summary>
        private void OnLateBingoCalled(PvpLateBingoDto _)
        {
            BlockCards();
        }
        
        #endregion
    }
}
