/*
 * Builds a locked-symbols settings model from the DTO's hit-animation flag and symbol id.
 */
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class LockedSymbolsSettingsConverter
    {
        public static LockedSymbolsSettingsModel ToModel(this LockedSymbolsSettingsDto dto)
        {
            // A null DTO maps to the Empty instance rather than null, so callers need no null
            // check.
            return dto != null ? new LockedSymbolsSettingsModel(dto.useHitAnimation, dto.symbolId) : LockedSymbolsSettingsModel.Empty;
        }
    }
}
