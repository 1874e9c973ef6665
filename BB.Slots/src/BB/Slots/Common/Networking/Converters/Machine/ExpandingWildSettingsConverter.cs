/*
 * Wraps the dictionary of expanding wild settings DTOs in a model by handing the dictionary itself
 * to the model's constructor.
 */
using System.Collections.Generic;
using BB.Slots.Common.Networking.Dto.Machine;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Networking.Converters.Machine
{
    public static class ExpandingWildSettingsConverter
    {
        public static ExpandingWildSettingsModel ToModel(this Dictionary<int, ExpandingWildSettingsDto> dto)
        {
            // A null dictionary maps to the Empty instance rather than null, so callers need no
            // null check.
            return dto != null ? new ExpandingWildSettingsModel(dto) : ExpandingWildSettingsModel.Empty;
        }
    }
}
