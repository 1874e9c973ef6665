/*
 * Provides V2 personal progress keyed by apparatus id and bet index, both current and previous,
 * and signals changes through ProgressUpdated. It extends the common personal progressive data
 * provider.
 */
using System;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    internal interface IPersonalProgressiveV2DataRepository : IPersonalProgressiveDataProvider
    {
        event Action ProgressUpdated;
        bool HasPersonalProgress { get; }
        
        PersonalProgressV2 GetPersonalProgress(int apparatusId, int betIndex);
        PersonalProgressV2 GetPreviousProgress(int apparatusId, int betIndex);
    }
}
