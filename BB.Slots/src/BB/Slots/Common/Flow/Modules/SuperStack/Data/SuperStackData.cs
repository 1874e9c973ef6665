/*
 * Carries the super stack mapping from SuperStackProcessor to SuperStackApplyNode: each key is a
 * symbol id, and its value is that symbol's reference symbol id.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.SuperStack.Data
{
    public class SuperStackData : IFlowProcessorData
    {
        public readonly Dictionary<int, int> ReferenceSymbols;

        public SuperStackData(Dictionary<int, int> referenceSymbols)
        {
            ReferenceSymbols = referenceSymbols;
        }
    }
}
