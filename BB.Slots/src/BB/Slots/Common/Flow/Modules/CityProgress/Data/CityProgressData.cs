/*
 * Processor data wrapping the server's city progress model, which the progress update node stores
 * when no level-up is present.
 */
using BB.Features.City.Models;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Data
{
    public class CityProgressData : IFlowProcessorData
    {
        public readonly CityProgressModel Progress;

        public CityProgressData(CityProgressModel progress)
        {
            Progress = progress;
        }
    }
}
