/*
 * Plays a locked-appear animation with the custom locked sound for all cells recorded as locked on
 * a stopped reel. It then removes that reel's entry from the locked cells repository.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Slots.Common.Sounds;
using BB.Utils;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal class LockedSymbolsAnimationBehavior : AbstractAnimationBehavior, IReelStopAnimationBehavior
    {
        private const string LockedAnimName = "locked_appear";
        private readonly IMachineSoundModel _soundModel;
        private readonly ILockedCellsRepository _lockedCellsRepository;

        public LockedSymbolsAnimationBehavior(IMachineSoundModel soundModel, ILockedCellsRepository lockedCellsRepository)
        {
            _soundModel = soundModel;
            _lockedCellsRepository = lockedCellsRepository;
        }

        public IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int index, List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData)
        {
            // Nothing happens when the machine's locked-symbol settings turn off the hit
            // animation, or when the reel has no locked cells.
            if (apparatus.Model.Info.ClientBehavior.LockedSymbolsSettings.UseHitAnimation &&
                _lockedCellsRepository.LockedCells.TryGetValue(index, out var cells))
            {
                // Each animation uses the cell's own stored reel and row, and all of the reel's
                // cells go into one batch.
                var animInfos = cells.Select(cell => new SymbolAnimationInfo(cell.Reel, cell.Row, true, false, LockedAnimName))
                                     .ToArray(cells.Count);
                yield return new ReelsAnimationBatch(animInfos, false, true, _soundModel.GetCustomSound(LockedAnimName));

                // This runs only when the caller asks the iterator for the next item after the
                // yielded batch. If enumeration stops at the batch, the entry stays in the
                // repository.
                _lockedCellsRepository.Remove(index);
            }
        }
    }
}
