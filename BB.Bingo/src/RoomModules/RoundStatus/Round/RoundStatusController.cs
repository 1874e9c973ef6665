/*
 * Drives the in-round status panel of a bingo room. Once its view is created it subscribes to room
 * and service events, shows the panel when the user joins, and keeps three things current: the
 * bingos-left count, the bingo-line pattern and a big-win progress indicator. Wins reported while
 * the user is joined are queued; a good bingo call on one of the user's tracked cards flags the
 * oldest queued win, and each round freeze dequeues one win to advance the pattern and, if
 * flagged, the big-win progress. Room updates with winner lists move the pattern directly without
 * animation. When the round summary completes, every round counter, the queue, the card ids and
 * the view are reset, and the panel is removed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder;
using BB.Bingo.RoomModules.RoundStatus.Common;
using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using BB.Bingo.RoomModules.RoundStatus.Round.Views;
using BB.Features.BingoGame;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Common.Layout;
using BB.Controllers;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.RoundStatus.Round
{
    partial class RoundStatusController : ControllerBase
    {
        private const int ZeroBingos = 0;
        /// <summary>
        /// Used only by IsBigWinActive as the minimum number of bingos left.
        /// </summary>
        private const int MaxCardsCount = 4;
        
        private readonly IRoundStatusViewsFactory _roundStatusViewsFactory;
        private readonly IRoundStatusInfoProvider _roundStatusInfoProvider;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ContainerNode _statusViewPlaceholder;
        /// <summary>
        /// Wins of the joined user waiting for a round-freeze animation, oldest first:
        /// OnGoodBingoCalled flags the head and RoundFreezeAnimation consumes it.
        /// </summary>
        private readonly Queue<RoundStatusAnimationModel> _animationModelsQueue = new Queue<RoundStatusAnimationModel>();
        /// <summary>
        /// Ids of the user's cards loaded while the big win was active; an id is removed when its
        /// good bingo call arrives.
        /// </summary>
        private readonly List<int> _cardIds = new List<int>();
        private readonly IBingo90FlowBuilder _bingo90FlowBuilder;
        /// <summary>
        /// Read once in the constructor, so later changes to the provider's config are not picked
        /// up.
        /// </summary>
        private readonly int _maxBingoLines;
        
        private IRoundStatusView _statusView;
        private BingoRoundState _roundState;
        private BingoUserState _userState;
        private int _bingosLeft;
        private bool _currentPlayerJoinedRound;
        /// <summary>
        /// Current pattern line; starts at 1, and ClearStatus resets it to 1, which matches the
        /// view's line_1 state after Clear.
        /// </summary>
        private int _bingoLines = 1;
        /// <summary>
        /// Counts every UserWon event in the round, whether or not the user joined.
        /// </summary>
        private int _playersWon;

        public RoundStatusController(IRoundStatusViewsFactory roundStatusViewsFactory,
            IRoundStatusInfoProvider roundStatusInfoProvider, BingoEventAggregator eventAggregator, 
            IBingoRoomLayoutView bingoRoomLayoutView, IBingo90FlowBuilder bingo90FlowBuilder)
        {
            _roundStatusViewsFactory = roundStatusViewsFactory;
            _roundStatusInfoProvider = roundStatusInfoProvider;
            _eventAggregator = eventAggregator;
            _bingo90FlowBuilder = bingo90FlowBuilder;
            // Parent node for the panel: the layout node with id stats. The view is added to it on
            // join and removed after the round summary or on stop.
            _statusViewPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("stats");
            _maxBingoLines = roundStatusInfoProvider.Config.MaxBingoLines;
        }
        
        public override bool HasFastInitialization => true;

        private bool IsStatusViewActive => _statusView != null;
        /// <summary>
        /// True when the provider has a big-win type and at least MaxCardsCount bingos remain; with
        /// 4 left it holds, with 3 it does not.
        /// </summary>
        private bool IsBigWinActive => (_roundStatusInfoProvider.BigWinType != BigWinType.None) && !(_bingosLeft < MaxCardsCount);

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The subscriptions below are made only if a view was created. If creation was
            // cancelled or the controller died, the controller stays inert and OnStop skips
            // unsubscribing.
            await CreateStatusViewAsync();

            if (IsStatusViewActive)
            {
                _eventAggregator.Room.UserStateChanged.Subscribe(OnUserStateChanged);
                _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
                _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.SubscribeWithReplay(OnBingosLeftChanged);
                _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
                _eventAggregator.Room.BingoCardsLoaded.Subscribe(OnCardsLoaded);
                _eventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
                _eventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
                _eventAggregator.Service.RoomUpdated.Subscribe(OnRoomUpdate);
                _eventAggregator.Service.UserWon.Subscribe(OnUserWon);
            }
        }

        protected override void OnStop()
        {
            if (IsStatusViewActive)
            {
                _eventAggregator.Room.UserStateChanged.Unsubscribe(OnUserStateChanged);
                _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
                _eventAggregator.Room.BingoRoundStatistic.BingosLeftChanged.Unsubscribe(OnBingosLeftChanged);
                _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
                _eventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnCardsLoaded);
                _eventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
                _eventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
                _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdate);
                _eventAggregator.Service.UserWon.Unsubscribe(OnUserWon);
                // Also covers stopping mid-round, when the panel is still attached from the join.
                _statusViewPlaceholder.RemoveChild(_statusView, ComponentRemoveMode.Detach);
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnUserStateChanged(BingoUserState state)
        {
            _userState = state;
            // Only Joined shows the panel; any other state just updates _userState, which gates
            // RefreshView.
            if (_userState == BingoUserState.Joined)
            {
                _currentPlayerJoinedRound = true;
                _statusViewPlaceholder.AddChild(_statusView);
                
                // The big-win type is applied once, at join, and only if enough bingos remain at
                // that moment.
                if (IsBigWinActive)
                {
                    _statusView.SetBigWinType(_roundStatusInfoProvider.BigWinType);
                }
            }
        }
        
        private void OnCardsBuying(int _)
        {
            // Registers a step in the round-freeze flow at the pattern-animation priority; the
            // animation runs when the flow executes that step, not when the cards are bought.
            _bingo90FlowBuilder.BingoRoundFreezeFlowBuilder.WithVoid((c, t) =>
            {
                RoundFreezeAnimation();
            }, Bingo90RoundFreezeFlowStepPriority.ChangeBingoPatternAnimation);
        }

        private void OnRoundSummaryCompleted()
        {
            ClearStatus();
            // Uses the default remove mode, while OnStop detaches.
            _statusViewPlaceholder.RemoveChild(_statusView);
        }

        private void OnCardsLoaded(IReadOnlyCollection<IBingoCard> bingoCards)
        {
            // Cards loaded while the big win is inactive are not tracked, so their good bingo
            // calls never flag a win.
            if (IsBigWinActive)
            {
                _cardIds.AddRange(bingoCards.Select(card => card.Id));
            }
        }

        private void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            // Only tracked cards count, and only while a queued win exists to flag.
            if (_cardIds.Contains(model.cardId) && _animationModelsQueue.Any())
            {
                _cardIds.Remove(model.cardId);
                // Flags the oldest queued win, so the next qualifying round freeze raises the
                // big-win progress.
                _animationModelsQueue.Peek().UpdateBigWinIndicator = true;

                // Once more players have won than there are bingo lines, progress also rises at
                // once. For example, with 3 lines the fourth win makes this true.
                if (_playersWon > _maxBingoLines)
                {
                    _statusView.RiseBigWinProgress();
                }
            }
        }
        
        private void OnRoomUpdate(BingoRoomUpdateDataModel model)
        {
            if (model.GAME_WINNER_LIST.IsNullOrEmpty() == false)
            {
                // Each listed winner advances the pattern by one, capped at _maxBingoLines. For
                // example, with max 3, starting at 1 line, 5 winners gives 6, which is stored as
                // 3.
                _bingoLines += model.GAME_WINNER_LIST.Length;

                if (_bingoLines > _maxBingoLines)
                {
                    _bingoLines = _maxBingoLines;
                }
                
                // Jumps without animation, unlike the animated change in RoundFreezeAnimation.
                _statusView.SetBingoPattern(_bingoLines, false);
            }
        }

        private void OnUserWon(BingoUserDataModel model)
        {
            _playersWon++;

            // A user who has not joined counts toward _playersWon but queues no animation.
            if (!_currentPlayerJoinedRound)
            {
                return;
            }
            
            _animationModelsQueue.Enqueue(new RoundStatusAnimationModel(model.current_rank));
        }
        
        private void RoundFreezeAnimation()
        {
            if (AnimationMustBeShownInRoundFreeze())
            {
                _bingoLines++;

                if (CanChangeBingoPattern())
                {
                    _statusView.SetBingoPattern(_bingoLines);
                }
            
                // A win is dequeued on every qualifying freeze, even when the pattern did not
                // change; only flagged wins raise progress.
                if (_animationModelsQueue.TryDequeue(out var statusAnimationModel) && 
                    statusAnimationModel.UpdateBigWinIndicator)
                {
                    _statusView.RiseBigWinProgress();
                }
            }
        }

        private async Task CreateStatusViewAsync()
        {
            // Passes StopToken so the creation can be cancelled when the controller stops.
            var statusViewTask = await _roundStatusViewsFactory.CreateRoundStatusViewAsync(StopToken);

            // A cancelled result, or one that arrives after the controller died, is disposed if it
            // completed and is never stored, leaving IsStatusViewActive false.
            if (statusViewTask.IsCancelled || IsControllerDead)
            {
                statusViewTask.DisposeIfCompleted();
                return;
            }

            _statusView = statusViewTask.Result;
        }

        private void OnBingosLeftChanged(int bingosLeft)
        {
            _bingosLeft = bingosLeft;
            RefreshView();
        }
        
        private void OnRoundStateChanged(BingoRoundState roundState)
        {
            _roundState = roundState;
            RefreshView();
        }

        private void RefreshView()
        {
            // Counts that arrive before the join are kept in the fields. Joining does not refresh
            // the view, so the number appears at the next bingos-left or round-state event.
            if (_userState != BingoUserState.Joined)
            {
                return;
            }

            // After the round finishes, zero is shown whatever count was last reported.
            var bingosLeftToDisplay = IsRoundFinished ? ZeroBingos : _bingosLeft;
            
            _statusView.SetBingosLeft(bingosLeftToDisplay);
        }

        private bool AnimationMustBeShownInRoundFreeze()
        {
            return _currentPlayerJoinedRound && !(_bingoLines > _maxBingoLines);
        }
        
        private bool CanChangeBingoPattern()
        {
            return _currentPlayerJoinedRound && _bingoLines > 0 && !(_bingoLines > _maxBingoLines);
        }

        private void ClearStatus()
        {
            // Restores the same starting values as the field initialisers; the view's Clear resets
            // its own progress counter.
            _bingoLines = 1;
            _playersWon = 0;
            _animationModelsQueue.Clear();
            _currentPlayerJoinedRound = false;
            _cardIds.Clear();
            _statusView.Clear();
        }
    }
}
