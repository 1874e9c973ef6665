/*
 * Yields a silent hit animation for each row of a stopped reel whose symbol the provider finds and
 * whose description is marked free.
 */
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal class HitAnimationBehavior : AbstractAnimationBehavior, IReelStopAnimationBehavior
    {
        private const string HitAnimName = "hit";
        private readonly ISymbolsProvider _symbolsProvider;

        public HitAnimationBehavior(ISymbolsProvider symbolsProvider)
        {
            _symbolsProvider = symbolsProvider;
        }

        public IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int index, List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData)
        {
            for (var row = 0; row < strip.Count; row++)
            {
                var id = strip[row].ActiveId;
                var symbol = _symbolsProvider.Wrapper.FindSymbol(id);
                // Ids the provider cannot resolve are skipped, so an unknown id on the strip
                // produces no batch and no error.
                if (symbol != null && symbol.Description.IsFree)
                {
                    yield return CreateAnimationBatch(index, row, HitAnimName, false);
                }
            }
        }
    }
}
