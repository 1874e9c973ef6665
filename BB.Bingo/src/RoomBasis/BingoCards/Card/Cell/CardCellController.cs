/*
 * Decides what a click on one cell means. On start it listens to the cell's Clicked and
 * ModCollected events and to room power-up events. On a click it picks the highest priority daub
 * strategy that applies to the cell, initiator and current power-up, lets it process the daub,
 * plays the daub sound if allowed, then runs the valid or invalid branch. Collected mods are
 * republished as room ModCollected events, and on stop all subscriptions are removed again.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using System;
using System.Linq;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using BB.Logging;
using XLog;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    internal class CardCellController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CardCellController), LogCategory.Bingo);

        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;
        private readonly IBingoBallService _bingoBallService;
        private readonly IDaubStrategy[] _daubStrategies;

        private readonly ICardCell _cell;

        private PowerUpType _activePowerUpType;

        public CardCellController(
            ICardCell cell,
            BingoEventAggregator eventAggregator,
            IBingoRoomSoundsPlayer bingoRoomSoundPlayer,
            IBingoBallService bingoBallService,
            IDaubStrategy[] daubStrategies)
        {
            _eventAggregator = eventAggregator;
            _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
            _bingoBallService = bingoBallService;
            _daubStrategies = daubStrategies;

            // Sorts the injected array in place by descending Priority, so FirstOrDefault in
            // OnCellClicked returns the highest priority applicable strategy; for priorities 1, 5
            // and 3 the order becomes 5, 3, 1.
            Array.Sort(_daubStrategies, (s1, s2) => s2.Priority.CompareTo(s1.Priority));

            _cell = cell;
        }

        public override bool HasFastInitialization => true;

        protected override bool ShouldLogLifecycle => false;

        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            _cell.Clicked += OnCellClicked;
            _cell.ModCollected += OnModCollected;

            _eventAggregator.Room.OnPowerUpFired.Subscribe(OnPowerUpFired);
            _eventAggregator.Room.OnPowerUpStoped.Subscribe(OnPowerUpStoped);
        }

        protected override void OnStop()
        {
            // A cell that is occurred and daubed but not valid daubed gets its active mods
            // collected before ModCollected is unsubscribed, so those collections still reach the
            // room events.
            if (_cell.IsLazyValidDaubed)
            {
                _cell.CollectActiveMods();
            }

            _cell.Clicked -= OnCellClicked;
            _cell.ModCollected -= OnModCollected;

            _eventAggregator.Room.OnPowerUpFired.Unsubscribe(OnPowerUpFired);
            _eventAggregator.Room.OnPowerUpStoped.Unsubscribe(OnPowerUpStoped);
        }

        protected override void OnDispose() { }

        private async void OnCellClicked(ICardCell cell, CellPressInitiator initiator)
        {
            // Repairs a missed occurrence: if the cell's number is already among the pushed balls,
            // the cell is marked occurred before a strategy judges the click.
            if (!cell.IsOccurred && _bingoBallService.PushedBallsByNumbers.ContainsKey(cell.Number))
            {
                Log.Warn("Ball was pushed but has not been occurred.");
                cell.IsOccurred = true;
            }

            var daubStrategy = _daubStrategies.FirstOrDefault(w => w.IsStrategyApplicable(cell, initiator, _activePowerUpType));

            // With no applicable strategy, or one that refuses the daub, the click ends without
            // sound or events.
            if (daubStrategy == null || !daubStrategy.CanDaub(cell, initiator))
            {
                return;
            }

            daubStrategy.ProcessDaubClick(cell, initiator);

            if (daubStrategy.CanPlayDaubSound(cell, initiator))
            {
                _bingoRoomSoundPlayer.PlaySound("mc_sfxDaub", false, true, false);
            }

            if (!daubStrategy.DaubIsValid(cell, initiator))
            {
                await daubStrategy.ProcessInvalidDaubAsync(cell, initiator, StopToken);
            }
            else
            {
                // ValidDaub is raised before the strategy's processing, and ValidDaubProcessed
                // only after that processing completes.
                _eventAggregator.Room.ValidDaub.Raise(cell);
                await daubStrategy.ProcessValidDaubAsync(cell, initiator, StopToken);
                _eventAggregator.Room.ValidDaubProcessed.Raise(cell);
            }
        }

        private void OnModCollected(CellModModel mod)
        {
            _eventAggregator.Room.ModCollected.Raise(mod);
        }

        private void OnPowerUpFired(PowerUpType type)
        {
            _activePowerUpType = type;
        }

        /// <summary>
        /// Any stop event clears the active power-up, whatever type it reports.
        /// </summary>
        private void OnPowerUpStoped(PowerUpType type)
        {
            _activePowerUpType = default;
        }
    }
}
