/*
 * Loads a round's bingo cards from their models, places them in a flow layout group under the
 * room's "card_layout" node, activates them one at a time and then reports card state to the
 * server as the round goes on. OnStart runs the sequence: all-or-nothing loading under a freeze
 * monitor, showing through the subclass's SetCardsGroup, activation with a per-card controller and
 * a pause between cards, and only then subscription to round events. OnStop reverses this by
 * unsubscribing, deactivating and disposing the cards. A static flag limits phase timings to the
 * first controller that completes its start. The mobile variant wraps the group in a paged scroll
 * area with two cards per page and switches card visibility around each scroll.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis;
using BB.Bingo.RoomBasis.BingoCards;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout.Events;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout.Layout;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.FreezeMonitor;
using Ioc;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using EventStream;
using Monosyne;
using Monosyne.Components;
using Monosyne.Layouts;
using Monosyne.Layouts.Segments;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using Monosyne.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout
{
    /// <summary>
    /// Subclasses supply the alignment, group size, per-card preferred size and the way the
    /// finished group is attached; the start/stop sequence itself is sealed here.
    /// </summary>
    internal abstract class CardLayoutControllerBase : ControllerBase
    {
        protected abstract SegmentAlignMode VerticalAlign { get; }
        protected abstract SegmentAlignMode HorizontalAlign { get; }
        protected abstract Size LayoutGroupSize { get; }

        /// <summary>
        /// Milliseconds waited on the room's frame pulse after each card starts activating, the
        /// last card included, so four cards spend at least 800 ms in these waits before the
        /// activation tasks are awaited together.
        /// </summary>
        private const int CardUpdateDelay = 200;
        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoSession _bingoSession;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoCardsCommunicationService _bingoCardsCommunicationService;
        private readonly IBingoCardsFactory _bingoCardsFactory;
        private readonly IFreezeMonitor _freezeMonitor;
        private readonly IBingoRoomLayoutView _bingoRoomLayout;
        private readonly Game _game;
        private readonly IEventStream _eventStream;
        /// <summary>
        /// One card is created per model, in the collection's order.
        /// </summary>
        private readonly IReadOnlyCollection<BingoCardModel> _cardsModels;

        protected ContainerNode CardsLayoutPlaceholder { get; }
        /// <summary>
        /// Null until loading succeeds and set to an empty array by FreeCards, so AreCardsLoaded
        /// stays true after the cards have been freed.
        /// </summary>
        protected IReadOnlyList<IBingoCard> Cards { get; private set; }

        private bool AreCardsLoaded => Cards != null;

        /// <summary>
        /// Shared by all instances: once any controller has completed both measured phases, no
        /// later controller sends timings.
        /// </summary>
        private static bool _isMetricsSent;

        protected CardLayoutControllerBase(Parameters parameters, IBingoCardsInfoProvider bingoCardsInfoProvider,
            ICreateControllerCommand createControllerCommand, IBingoRoomLayoutView bingoRoomLayout,
            IBingoSession bingoSession, BingoEventAggregator eventAggregator,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            IBingoCardsFactory bingoCardsFactory, IFreezeMonitorSettings freezeMonitorSettings,
            IFreezeMonitorFactory freezeMonitorFactory, Game game, IEventStream eventStream)
        {
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _createControllerCommand = createControllerCommand;
            _bingoRoomLayout = bingoRoomLayout;
            _bingoSession = bingoSession;
            _eventAggregator = eventAggregator;
            _bingoCardsCommunicationService = bingoCardsCommunicationService;
            _bingoCardsFactory = bingoCardsFactory;
            _game = game;
            _eventStream = eventStream;
            // The monitor wraps only the card creation block in LoadCardsAsync, with the timeout
            // taken from the settings.
            _freezeMonitor = freezeMonitorFactory.Create(new FreezeMonitorParameters(30021, freezeMonitorSettings.CreateCardsTimeoutMs));
            
            _cardsModels = parameters.Models;
            // The scroll area or group is attached to this node, and its bounds drive the mobile
            // sizes.
            CardsLayoutPlaceholder = bingoRoomLayout.GetNode<ContainerNode>("card_layout");
        }

        public override bool HasFastInitialization => true;

        protected sealed override void OnInitialize()
        {
        }

        /// <summary>
        /// Each await is followed by an IsControllerDead check because the controller can stop
        /// while waiting; an early return skips the event subscriptions below.
        /// </summary>
        protected sealed override async void OnStart()
        {
            // Times loading plus showing; an early return still disposes the measurement, so a
            // failed load reports its time unless the controller is dead or timings were already
            // sent.
            using (WrapMeasurement(s => _eventStream.SendAsync(GeneratedEvents.BINGO_CARDS_CREATED(s))))
            {
                await LoadCardsAsync();
                // Cards stays null when creation was cancelled, which raises a room error carrying
                // the round id.
                if (!AreCardsLoaded)
                {
                    _eventAggregator.Room.RoomError.Raise(new BingoGameException(30032, "Cards can't be loaded. RoundId: " + _bingoSession.Round.Id + "."));
                    return;
                }
                
                await ShowCardsAsync();
                if (IsControllerDead)
                    return;
            }
            
            // A separate measurement covers activation only.
            using (WrapMeasurement(s => _eventStream.SendAsync(GeneratedEvents.BINGO_CARDS_ACTIVATED(s))))
            {
                await ActivateCardsAsync();

                if (IsControllerDead)
                    return;
            }
            // Set only after both phases complete, which turns off timings for every later
            // controller.
            _isMetricsSent = true;

            // Round events are handled only after successful activation; OnStop unsubscribes
            // whether or not this point was reached.
            _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
            _eventAggregator.Room.ValidDaub.SubscribeWithReplay(OnValidDaub);
            _eventAggregator.Room.CardUnfreezed.Subscribe(OnCardUnfreezed);
        }


        protected sealed override void OnStop()
        {
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _eventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _eventAggregator.Room.CardUnfreezed.Unsubscribe(OnCardUnfreezed);

            // Skipped when loading never succeeded; after an earlier free, both calls run over an
            // empty array.
            if (AreCardsLoaded)
            {
                DeactivateCards();
                FreeCards();
            }
            
            // Clears the event raised at the end of ActivateCardsAsync.
            _eventAggregator.Room.RoundCardsActivated.Clear();
        }

        protected sealed override void OnDispose() { }
        
        /// <summary>
        /// OnCardsShowing runs before the layout group is built, OnCardsActivated after every card
        /// has activated, and OnFreeCards after the cards are disposed.
        /// </summary>
        protected virtual void OnCardsShowing() { }
        protected virtual void OnCardsActivated() { }

        protected virtual void OnFreeCards() { }

        /// <summary>
        /// Lost balls are swallowed with no action, and room closing first pushes the current card
        /// state; both return true, and any other event goes to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case LostBallEvent _:
                    return true;
                case RoomClosingEvent _:
                    SendCards();
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Builds a horizontal flow group sized by LayoutGroupSize, with spacing equal to the size
        /// of the "card_spasing_holder" node; each card's view content goes into its own element
        /// node with that card's preferred size. It returns an already completed task, and
        /// overrides may build asynchronously.
        /// </summary>
        protected virtual Task<LayoutGroupNode> CreateCardsLayoutGroupAsync(IReadOnlyList<IBingoCard> cards)
        {
            var cardsLayoutGroupNode = new HFlowLayoutGroupNode(Canvas.Game)
            {
                LayoutGroup =
                {
                    VerticalAlign = this.VerticalAlign,
                    HorizontalAlign = this.HorizontalAlign,
                },

                BoundingRect = new Rectangle(LayoutGroupSize),
            };
            
            var spacingHolder = _bingoRoomLayout.GetNode<AbstractNode>("card_spasing_holder");
            cardsLayoutGroupNode.LayoutGroup.Spacing = spacingHolder.BoundingRect.Size();

            foreach (var card in cards)
            {
                var preferredSize = GetCardPreferredSize(card.View);
                
                var cardLayoutElement = new CardLayoutElement(card, preferredSize);
                
                var cardLayoutElementNode = new CardLayoutElementNode(Canvas.Game, cardLayoutElement);
                cardLayoutElementNode.AddChild(card.View.Content);
                
                cardsLayoutGroupNode.AddLayoutElementAsChild(cardLayoutElementNode);
            }

            return Task.FromResult<LayoutGroupNode>(cardsLayoutGroupNode);
        }

        protected abstract Size GetCardPreferredSize(ICardView view);

        private void OnRoundStateChanged(BingoRoundState state)
        {
            // Only the switch to Finished, the round's end, sends the final card state and deactivates
            // the cards.
            if (state != BingoRoundState.Finished)
                return;

            SendCards();
            DeactivateCards();
        }

        /// <summary>
        /// When instant reporting is on, the cell has no active InstantWin mod and the game is in
        /// Play state, the daubs of all cards are sent, not just the cell's card.
        /// </summary>
        private void OnValidDaub(ICardCell cell)
        {
            if(_bingoCardsInfoProvider.ShouldReportValidDaubToServerInstantly && !cell.WithActiveMode(BingoModifiers.InstantWin) && _game.GameState == GameState.Play)
                _bingoCardsCommunicationService.SendCardsDaubs(Cards);
        }

        /// <summary>
        /// The value is ignored; any unfreeze triggers a full update request.
        /// </summary>
        private void OnCardUnfreezed(int value)
            => SendCards();

        /// <summary>
        /// A stop during group creation returns before anything is attached; the final frame wait
        /// keeps the first drawn frame inside the show timing.
        /// </summary>
        private async Task ShowCardsAsync()
        {
            OnCardsShowing();
            
            var activeCardGroup = await CreateCardsLayoutGroupAsync(Cards);
            if (IsControllerDead)
                return;

            SetCardsGroup(activeCardGroup);
            
            await _game.NextFrameActionPass; //Wait for first frame show
        }

        protected abstract void SetCardsGroup(LayoutGroupNode layoutGroupNode);

        /// <summary>
        /// All creations start together with the stop token, and the facade combines them into one
        /// result; on cancellation the method returns with Cards still null and without raising
        /// BingoCardsLoaded.
        /// </summary>
        private async Task LoadCardsAsync()
        {
            using (_freezeMonitor.StartMonitoring())
            {
                var cardsCreationTasks = _cardsModels
                    .Select(m => _bingoCardsFactory.CreateAsync(m, StopToken))
                    .ToArray(_cardsModels.Count);

                OperationResult<IBingoCard[]> cardsLoadResult = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken,
                    cardsCreationTasks.WrapTasksWithFunc());

                if (cardsLoadResult.IsCancelled)
                    return;

                Cards = cardsLoadResult.Result;

            }
            // Raised outside the monitored block, so subscriber work does not count against the
            // creation timeout.
            _eventAggregator.Room.BingoCardsLoaded.Raise(Cards);
        }

        /// <summary>
        /// Cards get their controller and begin activating in list order without being awaited
        /// individually; a stop between cards returns without awaiting the started tasks or raising
        /// RoundCardsActivated.
        /// </summary>
        private async Task ActivateCardsAsync()
        {
            var activationTasks = new List<Task>(Cards.Count);

            foreach (var card in Cards)
            {
                _createControllerCommand.CreateAndAddController<CardController, IBingoCard>(this, card);

                activationTasks.Add(card.ActivateAsync(StopToken));
                // The wait runs on the room content's frame pulse and ends early on stop.
                await MonosyneTimer.WaitSafeAsync(CardUpdateDelay, _bingoRoomLayout.Content.GetFramePulse(), StopToken);

                if (IsControllerDead)
                    return;
            }

            await Task.WhenAll(activationTasks);

            OnCardsActivated();
            _eventAggregator.Room.RoundCardsActivated.Raise(Cards);
        }

        private void DeactivateCards()
        {
            Cards.ForEach(c => c.Deactivate());
        }

        /// <summary>
        /// Removes the attached scroll area or group, disposes every card and leaves an empty
        /// array, so later SendCards or DeactivateCards calls never touch disposed cards.
        /// </summary>
        private void FreeCards()
        {
            CardsLayoutPlaceholder.RemoveAllChildren(ComponentRemoveMode.PopAll);
            Cards.ForEach(card => card.Dispose());
            Cards = EmptyArray<IBingoCard>.Instance;
            
            OnFreeCards();
        }

        /// <summary>
        /// Does nothing before loading; after FreeCards it sends an empty collection.
        /// </summary>
        private void SendCards()
        {
            if (AreCardsLoaded)
            {
                _bingoCardsCommunicationService.SendUpdateRequest(Cards);                
            }
        }
        
        /// <summary>
        /// The stopwatch starts here, and on disposal the elapsed seconds (for example 1.25) go to
        /// the action unless the controller is dead or timings were already sent.
        /// </summary>
        private IDisposable WrapMeasurement(Action<float> action)
        {
            var sw = Stopwatch.StartNew();
            return new DisposableSource(() =>
            {
                if (IsControllerDead)
                    return;

                if (!_isMetricsSent)
                    action((float)sw.Elapsed.TotalSeconds);
            });
        }
    }
    
    /// <summary>
    /// Cards are top-aligned, and a lone card is centred horizontally; HorizontalAlign reads Cards,
    /// so it is valid only after loading, which is when the group is built.
    /// </summary>
    internal class CardLayoutControllerMobile : CardLayoutControllerMobileBase
    {
        public CardLayoutControllerMobile(Parameters parameters, 
            IBingoCardsInfoProvider bingoCardsInfoProvider,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView bingoRoomLayout, 
            IBingoSession bingoSession, 
            BingoEventAggregator eventAggregator,
            ScreenSettings screenSettings, 
            IBingoCardsCommunicationService bingoCardsCommunicationService, 
            IBingoCardsFactory bingoCardsFactory,
            IFreezeMonitorSettings freezeMonitorSettings, 
            IFreezeMonitorFactory freezeMonitorFactory, 
            Game game,
            IScrollStatusService scrollStatusService,
            IEventStream eventStream)
            : base(parameters, bingoCardsInfoProvider, createControllerCommand, bingoRoomLayout, bingoSession, eventAggregator,
                screenSettings, bingoCardsCommunicationService, bingoCardsFactory, freezeMonitorSettings,
                freezeMonitorFactory, game, scrollStatusService, eventStream)
        {
        }

        protected override SegmentAlignMode VerticalAlign => SegmentAlignMode.Start;

        protected override SegmentAlignMode HorizontalAlign => (Cards.Count == 1) ? SegmentAlignMode.Middle : SegmentAlignMode.Start;
    }

    /// <summary>
    /// Pages through the cards CardOnRow at a time inside a scroll area and shows only the current
    /// page's cards while the view is at rest.
    /// </summary>
    internal abstract class CardLayoutControllerMobileBase : CardLayoutControllerBase
    {
        /// <summary>
        /// Cards per page; both the group height and the page visibility depend on it.
        /// </summary>
        protected const int CardOnRow = 2;

        private const float NormalizedTargetSwipeSpeed = 1.5f;
        private readonly IBingoRoomLayoutView _bingoRoomLayout;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ScreenSettings _screenSettings;
        private readonly IScrollStatusService _scrollStatusService;

        private readonly Paginator _paginator = new Paginator();
        private PaginalScrollBehavior _scrollBehavior;

        private ScrollAreaNode _scrollNode;
        private ControllerBase _previewCardsController;

        protected CardLayoutControllerMobileBase(
            Parameters parameters,
            IBingoCardsInfoProvider bingoCardsInfoProvider,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView bingoRoomLayout,
            IBingoSession bingoSession,
            BingoEventAggregator bingoEventAggregator,
            ScreenSettings screenSettings,
            IBingoCardsCommunicationService bingoCardsCommunicationService, 
            IBingoCardsFactory bingoCardsFactory, 
            IFreezeMonitorSettings freezeMonitorSettings,
            IFreezeMonitorFactory freezeMonitorFactory,
            Game game,
            IScrollStatusService scrollStatusService, 
            IEventStream eventStream)
            : base(parameters, bingoCardsInfoProvider, createControllerCommand, bingoRoomLayout, bingoSession, bingoEventAggregator,
                bingoCardsCommunicationService, bingoCardsFactory,freezeMonitorSettings, freezeMonitorFactory, game, eventStream)
        {
            _bingoRoomLayout = bingoRoomLayout;
            _bingoEventAggregator = bingoEventAggregator;
            _screenSettings = screenSettings;
            _scrollStatusService = scrollStatusService;
        }

        protected override Size LayoutGroupSize
        {
            get
            {
                var boundingSize = CardsLayoutPlaceholder.BoundingRect.Size();
                // Height equals the placeholder height times the rows rounded up: 5 cards in a
                // 400-high placeholder give Ceiling(2.5) = 3 rows, or 1200.
                return new Size(boundingSize.Width, boundingSize.Height * (int) Math.Ceiling(Cards.Count * 1.0f / CardOnRow));
            }
        }

        /// <summary>
        /// The scroll behaviour must exist before SetCardsGroup attaches it, and it is published to
        /// the room once created.
        /// </summary>
        protected override void OnCardsShowing()
        {
            base.OnCardsShowing();
            
            _scrollBehavior = new PaginalScrollBehavior(_bingoRoomLayout.Content.GetFramePulse(), _paginator,
                new SwipeHandler(_screenSettings.ResolutionHeight, NormalizedTargetSwipeSpeed), 300);
            
            _bingoEventAggregator.Room.BingoCardsScrollBehaviorCreated.Raise(_scrollBehavior);
        }

        /// <summary>
        /// Scroll handlers are attached and scrolling is enabled only after every card has
        /// activated, because SetCardsGroup leaves scrolling disabled.
        /// </summary>
        protected override void OnCardsActivated()
        {
            base.OnCardsActivated();
            
            _scrollBehavior.ScrollStarted += OnScrollStarted;
            _scrollBehavior.ScrollFinished += OnScrollFinished;

            _scrollBehavior.Disabled = false;
            _scrollBehavior.Previous();
        }

        protected override void OnFreeCards()
        {
            base.OnFreeCards();
            
            _scrollBehavior.ScrollStarted -= OnScrollStarted;
            _scrollBehavior.ScrollFinished -= OnScrollFinished;

            this.RemoveIfNotNull(_previewCardsController, true);
            _previewCardsController = null;
        }

        protected override Size GetCardPreferredSize(ICardView view)
            => view.GetMobileCardSize();

        protected virtual Size GetViewPortSize() => CardsLayoutPlaceholder.BoundingRect.Size();

        /// <summary>
        /// The scroll area takes the placeholder's size, its viewport comes from the overridable
        /// GetViewPortSize, and scrolling stays off until activation; only page 0 starts visible.
        /// </summary>
        protected override void SetCardsGroup(LayoutGroupNode layoutGroupNode)
        {
            var cardSize = CardsLayoutPlaceholder.BoundingRect.Size();
            _scrollNode = new ScrollAreaNode(Canvas.Game, cardSize);
            _scrollNode.ViewportSize = GetViewPortSize();
            _scrollNode.ScrollBehaviour = _scrollBehavior;
            _scrollNode.AddContent(layoutGroupNode);
            _scrollBehavior.Disabled = true;

            CardsLayoutPlaceholder.AddChild(_scrollNode);

            ShowCardsOnPage(0);
        }

        /// <summary>
        /// Every card is made visible while scrolling so the cards that slide into view are drawn.
        /// </summary>
        private void OnScrollStarted()
        {
            _scrollStatusService.OnScrollStarted();
            DispatchDivingEvent(CardScrollingEvent.Default);

            ShowAllCards();
        }

        private void OnScrollFinished()
        {
            _scrollStatusService.OnScrollFinished();

            // Integer page from the paginator position: Current 960 with PageSize 480 gives page
            // 2, which shows cards 4 and 5.
            var pageIndex = (int)(_paginator.Current / _paginator.PageSize);
            ShowCardsOnPage(pageIndex);
            
            _bingoEventAggregator.Room.CardsScrollFinished.Raise();
        }

        private void ShowAllCards()
        {
            Cards.ForEach(c => (c.View).Visible = true);
        }

        /// <summary>
        /// Shows the cards with index in [page*CardOnRow, (page+1)*CardOnRow); page 1 shows indices
        /// 2 and 3 and hides the rest.
        /// </summary>
        private void ShowCardsOnPage(int page)
        {
            for (var i = 0; i < Cards.Count; i++)
            {
                var shouldShow = page * CardOnRow <= i && i < (page + 1) * CardOnRow;
                Cards[i].View.Visible = shouldShow;
            }
        }
    }

    /// <summary>
    /// Carries the card models that the layout controller turns into cards.
    /// </summary>
    public class Parameters
    {
        public readonly IReadOnlyCollection<BingoCardModel> Models;

        public Parameters(IReadOnlyCollection<BingoCardModel> models)
        {
            Models = models;
        }
    }
}
