/*
 * Runs the round widget and the flying symbols for the communal symbol effect. OnStart subscribes
 * to the communication service and the shared event aggregator, then may load the widget and add
 * it to the top rank panel; OnStop reverses both steps. The round symbol handler and the
 * fly-to-cards handler each create short-lived symbol views under the "cards_animations" node and
 * dispose them when their flight ends. The fly-to-cards handler waits for the widget's throw cue,
 * sends symbols to cards one at a time in priority order, and raises CardShiftingRequested on the
 * aggregator for each card. All work uses StopToken, and _barView is checked again after each
 * await because the widget can be missing or already torn down.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.CommunalSymbol.Card;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Services;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views;
using BB.Controllers;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar
{
    /// <summary>
    /// Lives for one round and coordinates the communal symbol effect: the round symbol the server
    /// announces flies into the round widget, and when the shifting effect arrives the widget throws
    /// one symbol to each affected card, in the config's card order, then asks that card to shift.
    /// The widget itself is shown only while the feature holds the round badge.
    /// </summary>
    internal class CommunalSymbolRoundFeatureBarController : ControllerBase
    {
        /// <summary>
        /// Cards must include every card id named by an effect model, because
        /// OnSymbolFlyToCardsRequested looks each one up with First.
        /// </summary>
        public class Parameters
        {
            public readonly bool IsFeatureBarShown;
            public readonly IReadOnlyList<ICommunalSymbolBingoCard> Cards;

            public Parameters(bool isFeatureBarShown, IReadOnlyList<ICommunalSymbolBingoCard> cards)
            {
                IsFeatureBarShown = isFeatureBarShown;
                Cards = cards;
            }
        }

        private readonly Parameters _parameters;
        private readonly ICommunalSymbolViewsFactory _viewsFactory;
        private readonly ICommunalSymbolCommunicationService _communicationService;
        private readonly CommunalSymbolEventAggregator _eventAggregator;
        private readonly ICommunalSymbolInfoProvider _infoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;
        /// <summary>
        /// Flying symbol views are attached here only for the length of their animation and are
        /// detached afterwards.
        /// </summary>
        private readonly ContainerNode _animationsPlaceholder;

        /// <summary>
        /// Both stay null until ShowBarAsync finishes loading, and become null again in OnStop; the
        /// handlers treat a null _barView as "no widget".
        /// </summary>
        private ICommunalSymbolRoundFeatureBarView _barView;
        private RankPanelItemModel _barItemModel;

        public CommunalSymbolRoundFeatureBarController(
            Parameters parameters,
            ICommunalSymbolViewsFactory viewsFactory,
            ICommunalSymbolCommunicationService communicationService,
            CommunalSymbolEventAggregator eventAggregator,
            ICommunalSymbolInfoProvider infoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy,
            IBingoRoomLayoutView bingoRoomLayoutView)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
            _eventAggregator = eventAggregator;
            _infoProvider = infoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
            _animationsPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("cards_animations");
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Subscribing comes before the widget load, so events that arrive during loading still
        /// reach the handlers, which then run without a widget.
        /// </summary>
        protected override async void OnStart()
        {
            _communicationService.ShowRoundSymbolRequested += OnShowRoundSymbolRequested;
            _eventAggregator.SymbolFlyToCardsRequested.Subscribe(OnSymbolFlyToCardsRequested);

            if (_parameters.IsFeatureBarShown)
            {
                await ShowBarAsync();
            }
        }

        protected override void OnStop()
        {
            _communicationService.ShowRoundSymbolRequested -= OnShowRoundSymbolRequested;
            _eventAggregator.SymbolFlyToCardsRequested.Unsubscribe(OnSymbolFlyToCardsRequested);

            // Teardown runs only when the widget actually reached the layout; it is removed from
            // the panel first and then disposed.
            if (_barItemModel != null)
            {
                _topRankAddingItemStrategy.RemoveItemFromLayout(_barItemModel);
                _barView.Dispose();
                _barItemModel = null;
                _barView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task ShowBarAsync()
        {
            // If StopToken cancels the load, no widget exists and the fields stay null.
            var barResult = await _viewsFactory.CreateRoundFeatureBarViewAsync(StopToken);
            if (barResult.IsCancelled)
            {
                return;
            }

            _barView = barResult.Result;
            _barView.SetMode(_bffModuleInfoProvider.SelectedModeIndex);
            // The widget becomes a rank panel item at RoomModuleItem priority; OnStop uses this
            // same model to remove it.
            _barItemModel = new RankPanelItemModel(_barView, TopRankPanelPriority.RoomModuleItem);
            _topRankAddingItemStrategy.AddItemToLayout(_barItemModel);
        }

        /// <summary>
        /// The round symbol shows over the cards and flies into the widget, which plays its catch
        /// animation when the symbol's flight asks for it. Without a widget nothing is shown.
        /// </summary>
        private async void OnShowRoundSymbolRequested(CommunalSymbolRoundSymbolModel model)
        {
            if (_barView == null)
            {
                return;
            }

            var symbolResult = await _viewsFactory.CreateRoundSymbolViewAsync(StopToken);
            // OnStop may have cleared the widget during the await, so it is checked again, and a
            // view that did load is disposed instead of leaked.
            if (symbolResult.IsCancelled || _barView == null)
            {
                symbolResult.DisposeIfCompleted();
                return;
            }

            using (var symbolView = symbolResult.Result)
            {
                // Holding the widget in a local keeps the catch callback and flight target on the
                // same widget even if the field is cleared during the flight.
                var barView = _barView;
                void OnCatchRequested() => barView.ShowCatchSymbolAnimationAsync();

                _animationsPlaceholder.AddChild(symbolView);
                symbolView.CatchSymbolAnimationRequested += OnCatchRequested;
                await symbolView.ShowSymbolAsync(StopToken);
                // If the stop arrived while the symbol was showing, the flight is skipped, but the
                // handler is still removed and the view detached before using disposes it.
                if (!StopToken.IsCancellationRequested)
                {
                    await symbolView.FlyToAsync(barView.SymbolFlyTarget, StopToken);
                }

                symbolView.CatchSymbolAnimationRequested -= OnCatchRequested;
                _animationsPlaceholder.RemoveChild(symbolView);
            }
        }

        /// <summary>
        /// The widget throws the symbol; once its animation asks for the flight, one symbol flies to
        /// each affected card in turn and that card is told to shift, the last one with the flag
        /// that ends the effect. With no affected card the symbol flies out of the scene.
        /// </summary>
        private async void OnSymbolFlyToCardsRequested(IReadOnlyList<CommunalSymbolCardEffectModel> cardEffectModels)
        {
            // Read once so that every step of this effect, including the shifting requests, shares
            // a single cancellation source.
            var token = StopToken;
            if (_barView != null)
            {
                // The listener is attached before the throw animation starts so an early event is
                // not missed; the throw task itself is not awaited and goes on playing while the
                // symbols fly.
                var flyRequested = TaskUtils.FromEventSafe(
                    e => _barView.SymbolFlyToCardsRequested += e,
                    e => _barView.SymbolFlyToCardsRequested -= e,
                    token);
                var throwTask = _barView.ShowThrowSymbolAnimationAsync(token);
                await flyRequested;
                _ = throwTask;
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // With no affected card, one symbol flies out in the Start direction and no shifting
            // is requested.
            if (cardEffectModels.Count == 0)
            {
                await FlySymbolAsync(null, CommunalSymbolFlyDirection.Start, token);
                return;
            }

            // For example, priority ids [3, 1] and effects for cards 1, 2 and 3 give the order 3,
            // 1, 2.
            var orderedEffects = OrderByShowPriority(cardEffectModels);
            for (var i = 0; i < orderedEffects.Count; i++)
            {
                var cardEffectModel = orderedEffects[i];
                var card = _parameters.Cards.First(x => x.Id == cardEffectModel.CardId);
                var cardView = (ICommunalSymbolCardView) card.View;

                // Each flight finishes before the next card is handled, so cards get their symbols
                // one after another; the shift is only requested here and is not awaited.
                await FlySymbolAsync(cardView, GetFlyDirection(cardView), token);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Input is held back during the effect: either the whole card is locked, or, if
                // interactions are allowed, only the bingo button is disabled where the card has
                // one.
                cardView.ShowSymbolTarget();
                // The card controller gives interaction back once its shift has played.
                if (!_infoProvider.Config.AreUserInteractionsAllowedDuringEffect)
                {
                    cardView.LockCard();
                }
                else if (cardView.IsBingoButtonSupported)
                {
                    cardView.BingoButtonView.SetButtonEnabled(false);
                }

                // With three ordered effects, only the one at i = 2 gets the flag.
                var isLastShiftingCard = i == orderedEffects.Count - 1;
                _eventAggregator.CardShiftingRequested.Raise(
                    new CommunalSymbolCardShiftingModel(cardEffectModel, token, isLastShiftingCard));
            }
        }

        private async Task FlySymbolAsync(ICommunalSymbolCardView targetCardView, CommunalSymbolFlyDirection direction,
            CancellationToken token)
        {
            // If creation is cancelled, nothing flies and the caller goes on to check its token.
            var symbolResult = await _viewsFactory.CreateCardSymbolViewAsync(token);
            if (symbolResult.IsCancelled)
            {
                return;
            }

            using (var symbolView = symbolResult.Result)
            {
                _animationsPlaceholder.AddChild(symbolView);
                // With no widget, the symbol starts from wherever the view is placed by default.
                if (_barView != null)
                {
                    symbolView.SetWorldPosition(_barView.SymbolFlyToCardsWorldPosition);
                }

                if (targetCardView == null)
                {
                    await symbolView.FlyOutAsync(direction, token);
                }
                else
                {
                    await symbolView.FlyToAsync(targetCardView.SymbolFlyTargetNode, direction, token);
                }

                _animationsPlaceholder.RemoveChild(symbolView);
            }
        }

        /// <summary>
        /// Cards named in the config's priority list go first, in its order; the rest follow in the
        /// server's order.
        /// </summary>
        private IReadOnlyList<CommunalSymbolCardEffectModel> OrderByShowPriority(
            IReadOnlyList<CommunalSymbolCardEffectModel> cardEffectModels)
        {
            // A null list counts as empty, so every card gets int.MaxValue and the server order is
            // kept.
            var priorityCardIds = _infoProvider.Config.ShowShiftingPriorityCardIds ?? new int[0];
            // OrderBy is a stable sort, so cards with the same key, including all cards not in the
            // list, keep their input order.
            return cardEffectModels
                .OrderBy(model =>
                {
                    var index = System.Array.IndexOf(priorityCardIds, model.CardId);
                    return index < 0 ? int.MaxValue : index;
                })
                .ToList();
        }

        /// <summary>
        /// The symbol leaves the widget towards the side the card lies on, or straight down when the
        /// card is below it.
        /// </summary>
        private CommunalSymbolFlyDirection GetFlyDirection(ICommunalSymbolCardView cardView)
        {
            // With no widget there is no start point to compare against, so Start is used.
            if (_barView == null)
            {
                return CommunalSymbolFlyDirection.Start;
            }

            var startX = _barView.SymbolFlyToCardsWorldPosition.X;
            var targetX = cardView.SymbolFlyTargetNode.TransformModel.WorldTransform.Position.X;
            // A horizontal gap of less than 1 unit counts as straight below; for example, a start
            // at 100 and a target at 100.5 give Vertical, while a target at 40 gives Left.
            if (System.Math.Abs(targetX - startX) < 1f)
            {
                return CommunalSymbolFlyDirection.Vertical;
            }

            return targetX < startX ? CommunalSymbolFlyDirection.Left : CommunalSymbolFlyDirection.Right;
        }
    }
}
