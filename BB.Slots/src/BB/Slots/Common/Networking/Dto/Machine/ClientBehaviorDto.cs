/*
 * Carries one machine's reel timing and behavior values as plain integers read by Newtonsoft.Json.
 * The custom and tumbleSettings fields bypass default deserialization through their own
 * converters.
 */
using BB.Features.Communication.Converters;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ClientBehaviorDto
    {
        public string description;
        public int id;
        public int spinSpeed;
        public int speedUp;
        public int spinDuration;
        public int overshootValue;
        public int overshootTime;
        public int snapbackTime;
        public int reelDelay;
        public int stopDelay;
        public int autospinDelay;

        /// <summary>
        /// custom is declared as a CustomDto object, but its JSON value passes through
        /// JsonStringToObjectConverter instead of being mapped directly.
        /// </summary>
        [JsonConverter(typeof(JsonStringToObjectConverter))]
        public CustomDto custom;

        /// <summary>
        /// tumbleSettings is read through NullInsteadOfEmptyConverter rather than the default
        /// object mapping.
        /// </summary>
        [JsonConverter(typeof(NullInsteadOfEmptyConverter))]
        public TumbleSettingsDto tumbleSettings;
    }
}
