/*
 * Converts a CheatFrameDto by delegating entirely to the generic ToModel<T> extension and adding
 * no fields.
 */
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class CheatFrameConverter
    {
        public static CheatFrameModel ToModel(this CheatFrameDto dto)
        {
            return dto.ToModel<CheatFrameModel>();
        }
    }
}
