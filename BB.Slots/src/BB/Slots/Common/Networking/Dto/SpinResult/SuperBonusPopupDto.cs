/*
 * Carries a single popup flag, read through JankyBoolConverter instead of default bool parsing.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class SuperBonusPopupDto
    {
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool popup;
    }
}
