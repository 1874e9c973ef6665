/*
 * Placeholder processor data with no content. The private constructor makes Instance the only
 * object.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.Common.Data
{
    public class EmptyFlowProcessorData : IFlowProcessorData
    {
        public static readonly EmptyFlowProcessorData Instance = new EmptyFlowProcessorData();

        private EmptyFlowProcessorData()
        {
        }
    }
}
