/*
 * Single reward as it arrives from the server, plus two client-only ids that are left out of JSON.
 */
using BB.Features.Communication.Converters;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;

namespace BB.Features.Communication.Rewards.Dto
{
    public class RewardDto
    {
        /// <summary>
        /// The field initializer runs for every instance, including ones the deserializer creates,
        /// so each RewardDto takes the next counter value at construction.
        /// </summary>
        [JsonIgnore] public readonly long Id = RewardGuidGenerator.Generate();
        /// <summary>
        /// This stays 0 until PurchaseResponse.Enumerate stamps its group id here.
        /// </summary>
        [JsonIgnore] public long GroupId;
        
        [JsonConverter(typeof(IntToEnumConverter<RewardType>))]
        public RewardType type_id;
        [JsonConverter(typeof(AnyToIntConverter))]
        public long amount;
        [JsonConverter(typeof(AnyToIntConverter))]
        public int? item_id;
        [JsonConverter(typeof(IntToEnumConverter<RewardEvent>))]
        public RewardEvent event_id;
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public RewardOptionsDto options;
    }
}
