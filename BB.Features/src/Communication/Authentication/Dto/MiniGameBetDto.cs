/*
 * One bet option: id, cost, currency and prize list, with two fields read through custom
 * converters.
 */
using BB.Features.Communication.Converters;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameBetDto
    {
        public int bet_id;
        public int cost;
        /// <summary>
        /// The currency arrives through IntToEnumConverter for RewardType rather than Newtonsoft's
        /// default enum reading.
        /// </summary>
        [JsonConverter(typeof(IntToEnumConverter<RewardType>))]
        public RewardType currency;
        /// <summary>
        /// Prizes are built by MiniGameBetPrizesConverter, so the JSON shape here need not be a
        /// plain reward array.
        /// </summary>
        [JsonConverter(typeof(MiniGameBetPrizesConverter))]
        public RewardDto[] prizes;
    }
}
