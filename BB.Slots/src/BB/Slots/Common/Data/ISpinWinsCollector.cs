/*
 * Contract that gathers win data from a spin result and sets win-indicator data only when none
 * exists.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Data
{
    public interface ISpinWinsCollector
    {
        void CollectWinData(SpinResultModel result);
        void SetWinIndicatorDataIfNotExists(WinIndicatorData data);
    }
}
