/*
 * Reply to endround/disconnect: the round's identity, its type and event strings, and any refund
 * rewards.
 */
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;

namespace BB.Features.Communication.EndRound.Model
{
    public class DisconnectResponse
    {
        public int city_id;
        public string round_id;
        /// <summary>
        /// Lenient bool: true, 1 and "1" read as true, and anything else reads as false.
        /// </summary>
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool tournament_refund;
        public string round_type;
        public string round_event;
        public RewardDto[] refunds;
    }
}
