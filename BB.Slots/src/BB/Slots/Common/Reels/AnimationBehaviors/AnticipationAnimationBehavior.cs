/*
 * Yields anticipation animations for the symbols on a stopped reel whose labels are listed in the
 * spin's anticipation data for that reel.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Data;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal class AnticipationAnimationBehavior : AbstractAnimationBehavior, IReelStopAnimationBehavior
    {
        private readonly ISymbolsProvider _symbolsProvider;

        public AnticipationAnimationBehavior(ISymbolsProvider symbolsProvider)
        {
            _symbolsProvider = symbolsProvider;
        }

        public IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int index, List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData)
        {
            // Reel ids in the anticipation data start at one while index starts at zero, so reel
            // index 0 looks up id 1.
            var reelId = index + 1;
            var antData = spinData.GetFirstOfTypeOrDefault<SpinAnticipationData>();
            // With no anticipation data in the spin, or none for this reel, the sequence is empty.
            if (antData != null)
            {
                var data = antData.GetDataByReelId(reelId);
                if (data != null)
                {
                    for (var row = 0; row < strip.Count; row++)
                    {
                        var id = strip[row].ActiveId;
                        var symbol = _symbolsProvider.Wrapper.FindSymbol(id);
                        if (symbol != null && data.SymbolLabels.Contains(symbol.Label))
                        {
                            var animName = apparatus.AnimationNaming.GetAnticipationAnimationName();
                            // Sound plays only when the symbol's hit sound is not empty, but the
                            // sound is passed to the batch either way.
                            yield return CreateAnimationBatch(index, row, animName, symbol.HitSound.IsEmpty == false, symbol.HitSound);
                        }
                    }
                }
            }
        }
    }
}
