/*
 * Keeps the room's current pre-game rack mods up to date and broadcasts them through the event
 * aggregator. Mods are refreshed on start, on a repeating timer, when a free round is added for
 * the session's city, and just before the user's round starts. The timer is stopped when the round
 * starts and restarted when the round summary begins. The controller also turns a priority item on
 * and off so the free-round bundles discount provider can take part; that item is registered in
 * OnInitialize and unregistered in OnDispose.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Controllers;
using BB.Features.CityFreeRounds;
using BB.Logging;
using Monosyne;
using XLog;

namespace BB.Bingo.RoomBasis.PreGameRack.Mods
{
    internal class PreGameRackModsController : ControllerBase
    {
        private const float UpdateInterval = 1000f;

        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoundsEventsProducer _freeRoundsEventProducer;
        private readonly IBingoSession _bingoSession;
        private readonly IPreGameRackModsProvider _roomModsProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly GameTimer _updateTicker;

        /// <summary>
        /// Starts at the enum's default value and is compared with each fresh result to detect
        /// changes.
        /// </summary>
        private PreGameRackModFlags _currentRoomMod;

        private static readonly Logger Log = LogManager.Default.GetLogger("PreGameRackModsController", LogCategory.Bingo);
        private ObservablePriorityItem<BundlesDiscountProviderPriority> _bundlesFreeRoundDiscountProviderPriorityItem;

        public PreGameRackModsController(
            IFramePulse pulser,
            BingoEventAggregator eventAggregator,
            IBingoRoundsEventsProducer freeRoundsEventProducer,
            IBingoSession bingoSession,
            IBingoRoomPriorityService bingoRoomPriorityService,
            IPreGameRackModsProvider roomModsProvider)
        {
            _eventAggregator = eventAggregator;
            _freeRoundsEventProducer = freeRoundsEventProducer;
            _bingoSession = bingoSession;
            _roomModsProvider = roomModsProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _updateTicker = new GameTimer(UpdateInterval, pulser);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registered with FreeRound priority and unavailable until UpdateRoomMods sees a free
            // round or a room event.
            _bundlesFreeRoundDiscountProviderPriorityItem = 
                _bingoRoomPriorityService.RegisterItemFor("BundlesDiscountProvider", BundlesDiscountProviderPriority.FreeRound, false);
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _freeRoundsEventProducer.Added += OnFreeRoundAdded;
            _updateTicker.Elapsed += OnUpdateTickerTick;
            _updateTicker.Start();
            // Refreshes at once, so the rack gets a value without waiting for the first tick.
            UpdateRoomMods();
        }

        protected override void OnStop()
        {
            _updateTicker.Stop();
            _freeRoundsEventProducer.Added -= OnFreeRoundAdded;
            _updateTicker.Elapsed -= OnUpdateTickerTick;
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            // Paired with the registration in OnInitialize, not with OnStart.
            _bingoRoomPriorityService.UnregisterItem(_bundlesFreeRoundDiscountProviderPriorityItem);
        }

        private void OnFreeRoundAdded(Features.Models.Rewards.RewardModel model)
        {
            // Rewards for other cities are ignored; the reward's ItemId is compared with the
            // session's city id.
            if (model.ItemId != _bingoSession.City.Id)
            {
                return;
            }

            UpdateRoomMods();
        }

        private void OnUpdateTickerTick()
        {
            // Skips a tick that arrives after a stop has been requested.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            UpdateRoomMods();
        }

        private void OnRoundSummaryStarted()
        {
            _updateTicker.Start();
        }

        private void OnUserRoundStarting()
        {
            // Refreshes once more before the round, then halts polling until OnRoundSummaryStarted
            // restarts the timer.
            UpdateRoomMods();
            _updateTicker.Stop();
        }

        private void UpdateRoomMods()
        {
            var newRoomMods = _roomModsProvider.GetRoomMods();
            if (_currentRoomMod != newRoomMods)
            {
                _currentRoomMod = newRoomMods;
                // The discount provider item's availability is updated only when the flags change.
                _bundlesFreeRoundDiscountProviderPriorityItem.IsAvailable = 
                    _currentRoomMod.IsFreeRoundActive() || _currentRoomMod.IsRoomEventActive();

                Log.Info($"Room mod changed. Room with: {_currentRoomMod}.");
                _eventAggregator.Room.PreGameRack.ModsChanged.Raise(_currentRoomMod);
            }

            // ModsUpdate is raised on every refresh, changed or not, while ModsChanged is raised
            // only when the flags change.
            _eventAggregator.Room.PreGameRack.ModsUpdate.Raise(_currentRoomMod);
        }
    }
}
