/*
 * Adds successive wins into a single win meter value. While an apparatus is active, each addition
 * is animated through the machine event aggregator. A semaphore of count one makes each
 * AddWinAsync wait until the previous call's WinIndicatorUpdated event arrives, so animations do
 * not overlap. When no apparatus is active, the value changes at once and no event is raised.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Reels;
using Core.Utils;

namespace BB.Slots.Common.Data
{
    internal class WinMeterAggregator : IWinMeterAggregator, IDisposable
    {
        private readonly IBettingManager _bettingManager;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IApparatusManager _apparatusManager;
        private readonly MachineEventsAggregator _aggregator;
        private readonly SemaphoreSlim _semaphore;

        private WinIndicatorData _current;

        public WinMeterAggregator(
            IBettingManager bettingManager,
            ISlotDataModelsHolder dataModelsHolder,
            IApparatusManager apparatusManager,
            MachineEventsAggregator aggregator)
        {
            _bettingManager = bettingManager;
            _dataModelsHolder = dataModelsHolder;
            _apparatusManager = apparatusManager;
            _aggregator = aggregator;
            _current = WinIndicatorData.Empty;
            _semaphore = new SemaphoreSlim(1, 1);
        }

        public WinIndicatorData Current => _current;

        /// <summary>
        /// Chains the new segment onto the meter instead of using the data's own start: a current
        /// AnimateTo of 100 and data running 20→70 give 100→150. The goal keeps the larger of the
        /// two goals.
        /// </summary>
        public void SetWin(WinIndicatorData data)
        {
            var slotDiff = data.AnimateTo - data.AnimateFrom;
            var goal = _current.AnimateGoal > data.AnimateGoal ? _current.AnimateGoal : data.AnimateGoal;
            
            _current = new WinIndicatorData(_current.AnimateTo, _current.AnimateTo + slotDiff, goal);
        }
        
        /// <summary>
        /// Fire-and-forget wrapper, so the caller cannot await completion or observe the outcome.
        /// </summary>
        public async void AddWin(WinIndicatorData data, CancellationToken token)
        {
            await AddWinAsync(data, token);
        }

        public async Task AddWinAsync(WinIndicatorData data, CancellationToken token)
        {
            if (!_apparatusManager.IsApparatusActive)
            {
                SetWin(data);
                return;
            }

            var acquired = false;
            try
            {
                await _semaphore.WaitAsync(token);
                acquired = true;
                SetWin(data);

                // Rollup info depends on the win size relative to the active bet's TotalBet, so an
                // active override changes it.
                var info = RollupInfo.GetInfo(
                    (data.AnimateTo - data.AnimateFrom) / _bettingManager.ActiveBet.TotalBet,
                    _dataModelsHolder.MachineDataModel.Info);

                _aggregator.UpdateWinIndicator.Raise(new Tuple<WinIndicatorData, RollupInfo>(_current, info));
                // The semaphore stays held until the view reports that the update finished, and
                // this is what serialises overlapping calls.
                await TaskUtils.FromEvent(s => _aggregator.WinIndicatorUpdated.Subscribe(s), s => _aggregator.WinIndicatorUpdated.Unsubscribe(s), token);
            }
            catch (OperationCanceledException)
            {
                //ignore
            }
            finally
            {
                // A cancel during WaitAsync leaves acquired false, so nothing is released. A
                // cancel while awaiting the event keeps the SetWin already applied.
                if (acquired)
                {
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Resets the meter, so the next SetWin chains onto the Empty value instead of the previous
        /// total.
        /// </summary>
        public void ClearWin()
        {
            _current = WinIndicatorData.Empty;
        }
        
        public void Dispose()
        {
            _semaphore.Dispose();
        }
    }
}
