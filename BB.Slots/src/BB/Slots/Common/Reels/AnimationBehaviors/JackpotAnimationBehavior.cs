/*
 * Yields a silent hit animation for every row of a stopped reel that shows the id held in
 * JackpotIconId, provided the symbols provider knows that id.
 */
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal class JackpotAnimationBehavior : AbstractAnimationBehavior, IReelStopAnimationBehavior
    {
        private const int JackpotIconId = 17;
        private const string HitAnimName = "hit";
        private readonly ISymbolsProvider _symbolsProvider;

        public JackpotAnimationBehavior(ISymbolsProvider symbolsProvider)
        {
            _symbolsProvider = symbolsProvider;
        }

        public IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int index, List<ReelSymbol> strip, IReadOnlyList<IFlowProcessorData> spinData)
        {
            for (var row = 0; row < strip.Count; row++)
            {
                var id = strip[row].ActiveId;
                // The id test runs first, so the provider lookup happens only for matching rows.
                // If the provider lacks the symbol, nothing is yielded.
                if (id == JackpotIconId && _symbolsProvider.Wrapper.FindSymbol(id) != null)
                {
                    yield return CreateAnimationBatch(index, row, HitAnimName, false);
                }
            }
        }
    }
}
