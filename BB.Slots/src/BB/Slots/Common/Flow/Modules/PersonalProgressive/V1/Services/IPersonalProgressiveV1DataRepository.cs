/*
 * Reads V1 personal progress per apparatus id, with HasPersonalProgress available as a check
 * before calling GetPersonalProgress.
 */
using BB.Slots.Common.Data;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Services
{
    internal interface IPersonalProgressiveV1DataRepository
    {
        bool HasPersonalProgress(int apparatusId);
        PersonalProgressV1 GetPersonalProgress(int apparatusId);
    }
}
