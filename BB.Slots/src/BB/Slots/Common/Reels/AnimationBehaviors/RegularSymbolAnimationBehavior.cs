/*
 * Yields an animation with sound for each row of a stopped reel whose symbol id is listed in the
 * spin result's animated symbols.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Utils;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal class RegularSymbolAnimationBehavior : AbstractAnimationBehavior, IReelStopAnimationBehavior
    {
        public IEnumerable<ReelsAnimationBatch> CreateAnimationBatches(IApparatus apparatus, int index, List<ReelSymbol>strip, IReadOnlyList<IFlowProcessorData> spinData)
        {
            var resultData = spinData.GetFirstOfTypeOrDefault<SpinResultData>();
            // A missing result, or a null or empty animated list, yields nothing. The animation
            // name is fetched again for every matching row.
            if (resultData != null && resultData.AnimatedSymbols.IsNullOrEmpty() == false)
            {
                for (var row = 0; row < strip.Count; row++)
                {
                    var id = strip[row].ActiveId;
                    if (resultData.AnimatedSymbols.Contains(id))
                    {
                        var animName = apparatus.AnimationNaming.GetAnimationName(true);
                        yield return CreateAnimationBatch(index, row, animName, true);
                    }
                }
            }
        }
    }
}
