/*
 * Drives one big-win wheel, identified by its parameter index, through setup, prize display and an
 * animated spin. Initialize creates the wheel view and the collection view. Start attaches the
 * wheel view and builds the BigWinWheel helper and the tick sound, so it has to run before any
 * configure or accelerate event reaches _wheel. Configure events write the sector prizes and
 * record the sectors with uncollected items in _sectorsToBlink, which the highlight event later
 * lights green. Accelerate events for this index run a spin that is staggered by the index and
 * then mark the stop sector.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using BB.Features.Utils.Wheel;
using Monosyne.Scene.V3;
using Ioc;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    /// <summary>
    ///     Controller of a single Big Win Wheel which displays some win prizes.
    /// </summary>
    [Inject]
    internal class BigWinWheelController : ControllerWithResultBase
    {
        private const int SectorsCount = 9;
        private const int WheelStartDelay = 1000;
        private const int WheelStopDelay = 1500;

        /// <summary>
        /// Ten descending boundaries enclose nine sectors, one per adjacent pair, with spans of 60,
        /// 30, 30, 60, 30, 30, 60, 30 and 30 degrees.
        /// </summary>
        private static readonly int[] SectorDelimiterAngles = {360, 300, 270, 240, 180, 150, 120, 60, 30, 0};
        private readonly BigWinWheelControllerParams _parameters;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly List<int> _sectorsToBlink;
        private readonly IBigWinWheelsSoundModel _soundModel;

        private IBigWinWheelsCollectionView _collectionSectors;
        private ISlotSound _tickSound;
        private BigWinWheel _wheel;

        private IBigWinWheelView _wheelView;

        public BigWinWheelController(
            BigWinWheelControllerParams parameters,
            ISlotViewsFactory slotViewsFactory,
            IBigWinWheelsSoundModel soundModel)
        {
            _parameters = parameters;
            _slotViewsFactory = slotViewsFactory;
            _soundModel = soundModel;
            // Capacity matches the sector count. Configure refills this list on every configure
            // event.
            _sectorsToBlink = new List<int>(SectorsCount);
        }

        protected override void OnInitialize()
        {
            _wheelView = _slotViewsFactory.CreateAndInitialize<IBigWinWheelView>();
            _collectionSectors = _slotViewsFactory.CreateAndInitialize<IBigWinWheelsCollectionView>();
            // The collection view is registered for ownership but not added as a child here;
            // Configure uses it only to look up item visuals by id.
            Canvas.AddOwnership(_collectionSectors);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_wheelView);
            _wheel = new BigWinWheel(_wheelView, SectorsCount);
            _tickSound = _soundModel.GetBigWinWheelsSpinSound(_parameters.Index);
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e) {
                case BigWinWheelsConfigureEvent configureEvent:
                    Configure(configureEvent.GetPrizes(_parameters.Index), configureEvent.IsInitial);
                    return true;

                // Every wheel controller receives the same accelerate event, so only the wheel
                // whose index matches spins. Configure events instead pick this wheel's prizes
                // through GetPrizes with the index.
                case BigWinWheelAccelerateEvent accelerateEvent when accelerateEvent.WheelIndex == _parameters.Index:
                    HandleAsyncEvent(accelerateEvent.Callback,
                        ev => RotateWheelAsync(accelerateEvent.StopIndex));
                    return true;

                case BigWinWheelToggleDimEvent dimEvent:
                    _wheelView.ToggleDim(dimEvent.ShowDim);
                    return true;

                case BigWinWheelsToggleBetMoreEvent betMoreEvent:
                    _wheelView.ToggleBetMore(betMoreEvent.ShowBetMore);
                    return true;

                case BigWinWheelsHighlightSectorsEvent _:
                    // This uses the list from the most recent Configure; before any configure it
                    // is empty and nothing glows.
                    foreach (var i in _sectorsToBlink) {
                        _wheelView.ToggleGreenGlow(i, true);
                    }

                    return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        private void Configure(SectorPrize[] prizes, bool isInitial)
        {
            // The bound is one less than the array length, so sectorAngleIndex + 1 stays inside
            // the array for the midpoint below.
            var sectorAngleIndex = Canvas.Game.Random.Next(SectorDelimiterAngles.Length - 1);

            // Clearing first keeps prizes and blink sectors from an earlier configure event from
            // piling up with the new ones.
            _wheel.ClearPrizesData();
            _sectorsToBlink.Clear();
            // Only the initial configure resets the pose, dim, bet-more state, colors and white
            // glows. Later configures rewrite prizes only, so the wheel stays where the last spin
            // left it.
            if (isInitial) {
                // The wheel starts at the middle of a random sector; for example, index 1 gives
                // (300 + 270) / 2 = 285 degrees.
                _wheel.SetAngle((SectorDelimiterAngles[sectorAngleIndex] + SectorDelimiterAngles[sectorAngleIndex + 1]) /
                                2f);
                _wheelView.ToggleDim(true);
                _wheelView.ToggleBetMore(false);

                _wheel.SetColorScheme(_parameters.Index);
                _wheel.ToggleWhiteGlowOnWheel(true);
                for (var i = 0; i < SectorsCount; i++) {
                    _wheel.ToggleWhiteGlowOnSector(i, true);
                }
            }

            // Sets op results
            foreach (var prize in prizes) {
                _wheel.TrySetWinAmount(prize.Position, prize.Amount);
                if (prize.HasItem) {
                    // Only uncollected items are queued for the green highlight, but collected
                    // items are still placed on their sector below.
                    if (!prize.Item.IsCollected) {
                        _sectorsToBlink.Add(prize.Position);
                    }

                    var collectedItem = _collectionSectors.GetCollectionItem(prize.Item.Id);
                    // An item id the collection view cannot resolve is skipped, and that sector
                    // shows only its amount.
                    if (collectedItem != null) {
                        _wheel.TrySetCollectionItem(prize.Position, collectedItem);
                    }
                }
            }

            _wheel.AdjustCoinControls();
            _wheel.AdjustTextControls();
        }

        private async Task RotateWheelAsync(int stopSectorIndex)
        {
            _wheel.ToggleWhiteGlowOnWheel(false);
            var executor = new BigWinWheelRotationExecutor(
                _wheelView.Sectors,
                _wheelView.Ticker,
                _tickSound, Canvas.GetFramePulse(),
                Canvas.Game.Random);
            // Both delays scale with the index, so wheel 0 starts and stops without delay, while
            // wheel 2 waits 2000 ms to start and gets a stop delay of 3000.
            await executor.RotateAsync(new WheelRotationExecutor.Parameters {
                StartDelayMs = _parameters.Index * WheelStartDelay,
                JumpToMiddle = true,
                SectorsAngles = SectorDelimiterAngles,
                WinnerSectorId = stopSectorIndex,
                StopDelay = _parameters.Index * WheelStopDelay
            });
            // The await can outlast the controller, and touching views after disposal must be
            // avoided.
            if (!IsControllerAlive) {
                // Controller was disposed while waiting for rotation
                return;
            }

            _wheel.ToggleWhiteGlowOnSector(stopSectorIndex, true);
            _wheelView.ToggleGreenGlow(stopSectorIndex, false);
            // The lock sound plays only for a wheel flagged active; inactive wheels stop silently.
            if (_parameters.IsActive) {
                _soundModel.GetBigWinWheelsLockSound(_parameters.Index).Play(true);
            }
        }
    }
}
