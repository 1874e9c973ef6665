/*
 * Raises an int-carrying event when city collection progress updates, and hands out the collection
 * reward through an out parameter with a bool result.
 */
using System;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    public interface ICityCollectionProgressDataRepository
    {
        event Action<int> CityCollectionProgressUpdated;
        
        bool TryGetCollectionReward(out int reward);
    }
}
