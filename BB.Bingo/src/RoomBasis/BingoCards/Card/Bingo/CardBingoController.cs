/*
 * Runs the bingo call and result handling for one card. A call is sent through the communication
 * service in three ways: from a bingo button click, from a received bingo card event when the card
 * has no button, or from a correct instant-win daub. Good, bad, late, surpassed and freeze results
 * then arrive through the event aggregator, and each is filtered by card id. Each result
 * deactivates or re-enables the card. When its priority item is top priority, it also builds an
 * animation view and adds it to the card. A freeze shows the countdown view, waits for the timer
 * to end, then unfreezes the card and undaubs invalid cells. OnInitialize registers the priority
 * items, OnStart subscribes, OnStop unsubscribes and removes the countdown, and OnDispose
 * unregisters the items.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Factories;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.Common.Session;
using BB.Features.BingoGame;
using BB.Features.City.Models;
using BB.Features.Common.Extension;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.User.Inventory;
using BB.Logging;
using BB.Utils;
using Core;
using Core.Utils;
using DynamicConfig;
using EventStream;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Bingo
{
    internal class CardBingoController : BB.Controllers.ControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IUserInfoEventDispatcher _userInfoEventDispatcher;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly ICardAnimationViewFactory _cardAnimationViewFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IEventStream _eventStream;
        private readonly IBingoBallService _bingoBallService;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly IBingoSession _bingoSession;
        private readonly IBingoCardsCommunicationService _bingoCardsCommunicationService;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IBingoCard _card;
        private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;

        /// <summary>
        /// Holds the last view added by PlayBingoAnimation; each new animation overwrites it.
        /// </summary>
        private ICardAnimationView _bingoAnimationNode;
        /// <summary>
        /// Non-null only between AddBadBingoCountdownAnimation and
        /// RemoveBadBingoCountdownAnimation, which is why OnRoundStateChanged uses a
        /// null-conditional call.
        /// </summary>
        private IBadBingoCountdownView _badBingoCountdownAnimation;
        /// <summary>
        /// Set when a correct instant-win daub triggers the bingo call; a later bad bingo result
        /// for this card then also reports error 30009.
        /// </summary>
        private bool _instantWinCalled = false;
        /// <summary>
        /// Snapshots taken in OnBingoCalled and read only for the bad bingo event stream log.
        /// </summary>
        private int[] _announcedBallsNumbers;
        private int[] _daubedNumbers;

        private ObservablePriorityItem<GoodBingoAnimationPriority> _goodBingoPriorityItem;
        private ObservablePriorityItem<WinDeclarePriority> _winDeclarePriorityItem;
        private ObservablePriorityItem<BadBingoAnimationPriority> _badBingoPriorityItem;
        private ObservablePriorityItem<LateBingoAnimationPriority> _lateBingoPriorityItem;
        private ObservablePriorityItem<BadBingoCountdownAnimationPriority> _badBingoCountdownPriorityItem;

        public CardBingoController(
            IBingoCard card,
            BingoEventAggregator eventAggregator,
            IUserInfoEventDispatcher userInfoEventDispatcher,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            ICardAnimationViewFactory cardAnimationViewFactory,
            IErrorHandler errorHandler,
            IEventStream eventStream,
            IBingoBallService bingoBallService,
            IDynamicConfig dynamicConfig,
            IBingoSession bingoSession,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IBingoCardsInfoProvider bingoCardsInfoProvider)
        {
            _eventAggregator = eventAggregator;
            _userInfoEventDispatcher = userInfoEventDispatcher;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _cardAnimationViewFactory = cardAnimationViewFactory;
            _errorHandler = errorHandler;
            _eventStream = eventStream;
            _bingoBallService = bingoBallService;
            _dynamicConfig = dynamicConfig;
            _bingoSession = bingoSession;
            _bingoCardsCommunicationService = bingoCardsCommunicationService;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _bingoCardsInfoProvider = bingoCardsInfoProvider;
            _card = card;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Gates both the good bingo overlay and, for non-puzzle collections, the collection item
        /// view.
        /// </summary>
        private bool IsGoodBingoTopPriority => _bingoRoomPriorityService.IsTopPriority<GoodBingoAnimationPriority>(_goodBingoPriorityItem);

        protected override void OnInitialize()
        {
            // One item per animation kind. Each play method asks the priority service whether its
            // item is on top before showing anything, and OnDispose unregisters the same five.
            _goodBingoPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<GoodBingoAnimationPriority>("GoodBingoAnimation", 
                    GoodBingoAnimationPriority.Default, true);
            _winDeclarePriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<WinDeclarePriority>("WinDeclare", 
                    WinDeclarePriority.Default, true);
            _badBingoPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<BadBingoAnimationPriority>("BadBingoAnimation", 
                    BadBingoAnimationPriority.Default, true);
            _lateBingoPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<LateBingoAnimationPriority>("LateBingoAnimation", 
                    LateBingoAnimationPriority.Default, true);
            _badBingoCountdownPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor<BadBingoCountdownAnimationPriority>("BadBingoCountdownAnimation", 
                    BadBingoCountdownAnimationPriority.Default, true);
        }

        protected override void OnStart()
        {
            // The call source depends on the view: a button click when a bingo button is
            // supported, otherwise a BingoCardReceived event. OnStop tests the same condition so
            // subscribe and unsubscribe stay paired.
            if (_card.View.IsBingoButtonSupported)
            {
                _card.View.BingoButtonView.Clicked += OnBingoButtonClicked;
            }
            else
            {
                _eventAggregator.Service.BingoCardReceived.Subscribe(OnBingoCardReceived);
            }

            // Late bingo results are handled only when the provider enables them; OnStop checks
            // the same flag.
            if (_bingoCardsInfoProvider.IsLateBingoEnabled)
            {
                _eventAggregator.Service.LateBingoCalled.Subscribe(OnLateBingoCalled);
            }

            _eventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            _eventAggregator.Service.BadBingoCalled.Subscribe(OnBadBingoCalled);
            _eventAggregator.Service.SurpassedBingoCalled.Subscribe(OnSurpassedBingoCalled);
            _eventAggregator.Service.CardFreezeCalled.Subscribe(OnCardFreezeCalled);
            _eventAggregator.Room.ValidDaub.Subscribe(OnValidDaub);
            _eventAggregator.Room.RoundStateChanged.Subscribe(OnRoundStateChanged);
        }

        protected override void OnStop()
        {
            if (_card.View.IsBingoButtonSupported)
            {
                _card.View.BingoButtonView.Clicked -= OnBingoButtonClicked;
            }
            else
            {
                _eventAggregator.Service.BingoCardReceived.Unsubscribe(OnBingoCardReceived);
            }

            if (_bingoCardsInfoProvider.IsLateBingoEnabled)
            {
                _eventAggregator.Service.LateBingoCalled.Unsubscribe(OnLateBingoCalled);
            }
            
            _eventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            _eventAggregator.Service.BadBingoCalled.Unsubscribe(OnBadBingoCalled);
            _eventAggregator.Service.SurpassedBingoCalled.Unsubscribe(OnSurpassedBingoCalled);
            _eventAggregator.Service.CardFreezeCalled.Unsubscribe(OnCardFreezeCalled);
            _eventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _eventAggregator.Room.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            // Drops a countdown still on the card. A freeze flow interrupted by the stop returns
            // early on IsControllerDead and never reaches its own removal.
            RemoveBadBingoCountdownAnimation();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_goodBingoPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_winDeclarePriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_badBingoPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_lateBingoPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_badBingoCountdownPriorityItem);
        }

        private void OnBingoCardReceived(BingoModel model)
        {
            // All three must hold: the event is for this card, win declaration is top priority,
            // and the card is still active.
            if (model.CardId == _card.Id && 
                _bingoRoomPriorityService.IsTopPriority<WinDeclarePriority>(_winDeclarePriorityItem) && 
                _card.IsActive)
            {
                OnBingoCalled();
            }
        }

        private void OnLateBingoCalled(BingoCallResultDataModel model)
        {
            if (model.cardId == _card.Id)
            {
                // Late results deactivate the card with no sound, unlike bad results.
                _card.Deactivate();
                PlayLateBingoAnimation();
            }
        }

        private void OnBadBingoCalled(BingoCallResultDataModel model)
        {
            if (model.cardId == _card.Id)
            {
                _card.Deactivate();

                // Only adds an error report; the bad bingo still plays below.
                if (_instantWinCalled)
                {
                    HandleInstantWinBadBingo();
                }
                
                // Logs only if the config key is found and its value is true.
                if (IsSendingBadBingoLogsEnabled())
                {
                    _eventStream.SendAsync(GeneratedEvents.BAD_BINGO(string.Join(", ", _announcedBallsNumbers), string.Join(", ", _daubedNumbers), _card.Id));
                }

                PlayBadBingoAnimation();
            }
        }
        
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(CardBingoController), LogCategory.Bingo);

        private void OnSurpassedBingoCalled(BingoCallResultDataModel model)
        {
            if (model.cardId == _card.Id)
            {
                // A surpassed result only re-enables the card; it plays no animation or sound.
                _card.View.Enabled = true;
            }
        }

        private void OnCardFreezeCalled(CardFreezeDataModel model)
        {
            // If countdown priority is not on top, no countdown, unfreeze flow or unfreeze events
            // run for this card.
            if (model.CardId == _card.Id &&
                _bingoRoomPriorityService.IsTopPriority<BadBingoCountdownAnimationPriority>(_badBingoCountdownPriorityItem))
            {
                PlayFreezeCardAnimation(model);
            }
        }

        private void HandleInstantWinBadBingo()
        {
            _errorHandler.Handle(new ReportableError(30009, $"Bad bingo on instant win valid daub, cardId: {_card.Id}"));
        }

        private void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            if (model.cardId != _card.Id)
            {
                return;
            }

            // A still-playable card simply continues. Otherwise it is deactivated and animated.
            // The sound and the TotalBingos count happen in both cases.
            if (model.isCardPlayable)
            {
                _card.View.Enabled = true;
            }
            else
            {
                _card.Deactivate();
                PlayGoodBingoAnimation();
                PlayItemAchievedAnimation();
            }
            
            PlayGoodBingoSound(model);
        
            _userInfoEventDispatcher.TotalBingos.Give();
        }

        private void OnBingoButtonClicked(BingoButtonClickInitiator initiator)
        {
            Log.Info($"Bingo button clicked. CardId: {_card.Id}, initiator: {initiator}.");
            OnBingoCalled();
        }

        private void PlayGoodBingoAnimation()
        {
            _card.View.SetGoodBingo();
            
            if (IsGoodBingoTopPriority)
            {
                PlayBingoAnimation<IGoodBingoView>();
            }
        }

        private async void PlayItemAchievedAnimation()
        {
            // Skipped when the card has no collection (id 0 or below). For non-puzzle collections
            // it is also skipped when the good bingo overlay is not top priority; puzzle
            // collections show the item regardless of priority.
            if (_card.CollectionId <= 0 ||
                (_bingoSession.City.CollectionType != CollectionType.Puzzle && !IsGoodBingoTopPriority))
            {
                return;
            }
            
            IOperationResult<ICollectionItemAchievedView> result = await _cardAnimationViewFactory
                .CreateCollectionItemAchievedViewAsync(_card.CollectionId, StopToken);
            
            // The controller may have stopped during the await, so any view that was created is
            // disposed instead of shown.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }
            
            ICollectionItemAchievedView view = result.Result;
            
            _card.View.SetCollectionItemAchieved(view);
            view.Show();
        }

        private void PlayGoodBingoSound(BingoCallResultDataModel model)
        {
            _bingoRoomSoundsPlayer.PlaySound("mc_sfxExplode", false, false, true);

            // Rankings up to 3 play a place sound instead of "mc_bingo"; for example, ranking 2
            // plays "mc_sfxExplode" then "mc_place2" and returns.
            if (model.ranking <= 3)
            {
                var soundName = $"mc_place{model.ranking}";
                _bingoRoomSoundsPlayer.PlaySound(soundName, false, false, false);
                return;
            }

            _bingoRoomSoundsPlayer.PlaySound("mc_bingo", false, false, true);
        }

        private void PlayBadBingoAnimation()
        {
            // Sounds and the card's bad state always apply; only the overlay animation depends on
            // priority.
            _bingoRoomSoundsPlayer.PlaySound("mc_badbingo", false, false, true);
            _bingoRoomSoundsPlayer.PlaySound("mc_sfxCardFreeze", false, false, true);
            
            _card.View.SetBadBingo();
            if (_bingoRoomPriorityService.IsTopPriority<BadBingoAnimationPriority>(_badBingoPriorityItem))
            {
                PlayBingoAnimation<IBadBingoView>();
            }
        }

        private void PlayLateBingoAnimation()
        {
            // Reuses the bad bingo card state for late results.
            _card.View.SetBadBingo();
            if (_bingoRoomPriorityService.IsTopPriority<LateBingoAnimationPriority>(_lateBingoPriorityItem))
            {
                PlayBingoAnimation<ILateBingoView>();
            }
        }

        private async void PlayFreezeCardAnimation(CardFreezeDataModel model)
        {
            // The view must exist before the next statement hooks its TimerStopped event.
            AddBadBingoCountdownAnimation();
        
            // Subscribed before StartTimer, so an end raised as soon as the timer starts is not
            // missed. StopToken ends the wait if the controller stops.
            Task timerStoppedTask = TaskUtils.FromEventSafe(
                a => _badBingoCountdownAnimation.TimerStopped+=a,
                a => _badBingoCountdownAnimation.TimerStopped-=a, StopToken);
        
            _card.View.SetCardFreeze();
            
            _card.View.BingoButtonView?.ToDisableState();
            _badBingoCountdownAnimation.StartTimer(model.FrozenUntilDateTime);
            
            // Steps run in order: show with the remaining time, wait for the timer to end, raise
            // CardUnfreezing, remove the freeze state, then hide.
            await new Flow(StopToken, $"{nameof(CardBingoController)}:{nameof(PlayFreezeCardAnimation)}: {GetType().Name}")
                .WithTask(() => _badBingoCountdownAnimation.ShowAsync(model.FrozenUntilDateTime.TimeLeft()))
                .WithTask(() => timerStoppedTask)
                .WithVoid(() =>
                {
                    _eventAggregator.Room.CardUnfreezing.Raise(model.CardId);
                })
                .WithVoid(() => _card.View.RemoveCardFreeze())
                .WithTask(() => _badBingoCountdownAnimation.HideAsync())
                .Run();
            
            // After a stop or dispose during the flow, the card is left alone; OnStop has already
            // removed the countdown view.
            if (IsControllerDead)
            {
                return;
            }
            
            _card.View.BingoButtonView?.ToEnableState();
            _card.View.Enabled = true;
            // Daubs not marked valid are cleared once the freeze ends.
            UnDaubNotValidDaubedCells();
            RemoveBadBingoCountdownAnimation();
            // Raised last, after the card is re-enabled, cleaned and the countdown removed.
            _eventAggregator.Room.CardUnfreezed.Raise(model.CardId);
        }

        private void OnRoundStateChanged(BingoRoundState state)
        {
            if (state == BingoRoundState.Finished)
            {
                // On a finished round, any running countdown is paused; nothing happens when no
                // freeze is shown.
                _badBingoCountdownAnimation?.PauseTimer();
            }
        }

        private async void PlayBingoAnimation<TView>() where TView : ICardAnimationView
        {
            // The view is built off the main thread under StopToken; the result may be cancelled
            // or completed.
            OperationResult<TView> result = await AsyncOps.TryOnBackgroundThread(() => _cardAnimationViewFactory.Create<TView>(), StopToken);

            // A view finished after the controller died is disposed rather than added to the card.
            if (result.IsCompleted && IsControllerAlive)
            {
                _bingoAnimationNode = result.Result;
                _card.View.BingoPlaceholder.AddChild(_bingoAnimationNode);
                _bingoAnimationNode.Play();
            }
            else if (result.IsCompleted)
            {
                result.Result.Dispose();
            }
        }

        private void OnValidDaub(ICardCell cell)
        {
            // Only daubs on this card with the InstantWin modifier active count as a call.
            if (cell.CardId == _card.Id &&
                cell.WithActiveMode(BingoModifiers.InstantWin))
            {
                Log.Info($"Instant win called, cell number: {cell.Number}");
                if (CheckIsCorrectInstantWin(cell))
                {
                    _instantWinCalled = true;
                    OnBingoCalled();
                }
            }
        }

        private void OnBingoCalled()
        {
            // The card is disabled until a result re-enables it: surpassed, good but still
            // playable, or the end of a freeze.
            _card.View.Enabled = false;
            // Snapshot of every ball pushed so far, taken at call time for bad bingo logging.
            _announcedBallsNumbers = _bingoBallService.PushedBallsByNumbers.Keys.ToArray(_bingoBallService.PushedBallsByNumbers.Count);
            _daubedNumbers = _card.GetOccuredDaubedNumbers();
            _bingoCardsCommunicationService.SendBingoCallFor(_card);
            
            Log.Info($"Bingo called for {_card.Id}, with numbers: {string.Join(", ", _daubedNumbers)}");
        }

        private bool IsSendingBadBingoLogsEnabled()
        {
            var dynamicConfigValue = _dynamicConfig.TryGet("bingo_game:enable_bad_bingo_event_stream_logging", out bool isEnabled);
            return dynamicConfigValue && isEnabled;
        }

        private bool CheckIsCorrectInstantWin(ICardCell cell)
        {
            // The cell's number must be among the card's daubed numbers (error 30015) and its
            // round must equal the current round (error 30017). Either failure reports and returns
            // false, so no call is sent.
            if (Array.IndexOf(_card.GetOccuredDaubedNumbers(), cell.Number) < 0)
            {
                var errMessage = $"Invalid instant win daub, current cardId: {_card.Id}, " +
                                 $"cell cardId: {cell.CardId}, " +
                                 $"cell RoundId: {cell.RoundId}, " +
                                 $"current RoundId: {_bingoSession.Round.Id}.";
                _errorHandler.Handle(new ReportableError(30015, errMessage));

                return false;
            }

            // ReSharper disable once InvertIf
            if (cell.RoundId != _bingoSession.Round.Id)
            {
                var errMessage = $"Suspicious instant win daub, current cardId: {_card.Id}, " +
                                 $"cell cardId: {cell.CardId}, " +
                                 $"cell RoundId: {cell.RoundId}, " +
                                 $"current RoundId: {_bingoSession.Round.Id}.";
                _errorHandler.Handle(new ReportableError(30017, errMessage));

                return false;
            }
            
            return true;
        }

        private void AddBadBingoCountdownAnimation()
        {
            // A fresh countdown view is created for each freeze and placed on the card's countdown
            // placeholder.
            _badBingoCountdownAnimation = _cardAnimationViewFactory.CreateBadBingoCountdownView();
            _card.View.BadBingoCountdownPlaceholder.AddChild(_badBingoCountdownAnimation);
        }

        private void RemoveBadBingoCountdownAnimation()
        {
            // Safe to call when no countdown exists, as OnStop does. Clearing the field also turns
            // OnRoundStateChanged into a no-op.
            if (_badBingoCountdownAnimation != null)
            {
                _badBingoCountdownAnimation.RemoveFromParent();
                _badBingoCountdownAnimation = null;
            }
        }

        private void UnDaubNotValidDaubedCells()
        {
            _card.Cells.ForEach(c =>
            {
                // Cells daubed but not marked valid get SetDaubState(false, true); valid daubs
                // keep their state.
                if (c.IsDaubed && c.IsValidDaubed == false)
                {
                    c.SetDaubState(false, true);
                }
            });
        }
    }
}
