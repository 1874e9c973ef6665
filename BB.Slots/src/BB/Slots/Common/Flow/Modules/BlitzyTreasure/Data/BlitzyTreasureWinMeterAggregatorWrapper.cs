/*
 * Wraps a standard WinMeterAggregator and forwards every member to it, except when the current
 * flow data holds chest data and no bonus spin result. In that case, an inactive apparatus only
 * sets the win. An active apparatus sets the win and plays the chest's initial win-amount
 * animation under a one-slot semaphore, so overlapping AddWin calls animate one at a time.
 * Disposal releases both the semaphore and the inner aggregator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Reels;
using Monosyne.Components;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data
{
    internal class BlitzyTreasureWinMeterAggregatorWrapper : IWinMeterAggregator
    {
        private readonly IBettingManager _bettingManager;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IApparatusManager _apparatusManager;
        private readonly IBlitzyTreasureChestAnimationService _animationService;
        private readonly MachineEventsAggregator _aggregator;
        private readonly SemaphoreSlim _semaphore;
        private readonly IWinMeterAggregator _defaultAggregator;

        public BlitzyTreasureWinMeterAggregatorWrapper(IBettingManager bettingManager,
            ISlotDataModelsHolder dataModelsHolder,
            IApparatusManager apparatusManager,
            IBlitzyTreasureChestAnimationService animationService,
            MachineEventsAggregator aggregator
        )
        {
            _defaultAggregator  = new WinMeterAggregator(bettingManager, dataModelsHolder, apparatusManager, aggregator);
            
            _bettingManager = bettingManager;
            _dataModelsHolder = dataModelsHolder;
            _apparatusManager = apparatusManager;
            _animationService = animationService;
            _aggregator = aggregator;
            // An initial and maximum count of 1 makes the semaphore a lock that can be held across
            // awaits.
            _semaphore = new SemaphoreSlim(1, 1);
        }

        public WinIndicatorData Current => _defaultAggregator.Current;

        public void SetWin(WinIndicatorData data)
        {            
            _defaultAggregator.SetWin(data);
        }

        /// <summary>
        /// Callers get no task to await; the work runs through AddWinAsync.
        /// </summary>
        public async void AddWin(WinIndicatorData data, CancellationToken token)
        {
            await AddWinAsync(data, token);
        }

        public async Task AddWinAsync(WinIndicatorData data, CancellationToken token)
        {
            // Bonus spin results take the default path even when chest data is present, matching
            // the predicates used by the apply and reveal nodes.
            if (_dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<BlitzyTreasureData>() != null && !_dataModelsHolder.CurrentFlowData.IsPresent<BonusSpin.Data.BonusSpinResultData>())
            {
                if (!_apparatusManager.IsApparatusActive)
                {
                    SetWin(data);
                    return;
                }
                
                // Records whether the wait succeeded, so that finally releases only a slot this
                // call actually holds. A wait cancelled before it acquires a slot leaves this
                // false.
                bool acquired = false;
                try
                {
                    await _semaphore.WaitAsync(token);
                    acquired = true;
                    
                    SetWin(data);
                    // SetWin runs first, so AnimateTo is read from the updated inner aggregator.
                    // The value is cast to long and stored by the animation service as the payline
                    // base.
                    await _animationService.ShowInitialWinAmountAnimationAsync((long)_defaultAggregator.Current.AnimateTo);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation ends the animation silently
                }
                finally
                {
                    if (acquired)
                    {
                        _semaphore.Release();
                    }
                }
            }
            else
            {
                await _defaultAggregator.AddWinAsync(data, token);
            }
        }

        public void ClearWin()
         {
             _defaultAggregator.ClearWin();
         }

         public void Dispose()
         {
             _semaphore.Dispose();
             _defaultAggregator.Dispose();
         }
    }
}
