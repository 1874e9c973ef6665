/*
 * Unlock, lock and value updates for city labels, each taking its own parameter type.
 */
using BB.App.Map.Processors.Models;

namespace BB.App.Map.Processors
{
    public interface IMapCityLabelProcessor
    {
        void ProcessUnlock(MapCityProcessorUnlockParams parameters);

        void ProcessLock(MapCityProcessorLockParams parameters);

        void UpdateValue(MapCityProcessorUpdateParams parameters);
    }
}
