/*
 * Contract that checks a spin result model for warnings.
 */
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Data
{
    public interface ISpinWarningsHandler
    {
        void CheckForWarnings(SpinResultModel model);
    }
}
