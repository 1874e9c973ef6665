/*
 * Player-specific machine state as received from the network, deserialized by Newtonsoft.Json into
 * public fields named after the JSON keys. It covers bet tiers, progression, progressives, gifted
 * spins, promotions, jackpot data, collection items and the free-spins-forever configuration.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Features.FreeSpinsForever.Common.Networking.Dto;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PlayerDto
    {
        public int defaultTier;
        /// <summary>
        /// The nullable fields, including spinRoundTotalJackpot and previousBetTier, stay null when
        /// the value is absent, which keeps it apart from zero.
        /// </summary>
        public int? defaultMinBet;
        public CityProgressDto progression;
        public PersonalProgressivesDto personalProgressive;
        public PersonalProgressivesV2Dto personalProgressiveV2;
        public int progressionGoal;
        public float? spinRoundTotalJackpot;
        public int paylineCount;
        public int? previousBetTier;
        public int giftedSpins;
        public int giftedSpinBet;

        /// <summary>
        /// These two counters are read through AnyToIntConverter rather than the default int
        /// handling.
        /// </summary>
        [JsonConverter(typeof(AnyToIntConverter))]
        public int giftedSpinUsed;

        [JsonConverter(typeof(AnyToIntConverter))]
        public int recoveryTotalBet;
        public LockedSymbolsDto lockedSymbols;
        public PromotionDto[] promotions;
        public JackpotsV2FrameDto jackpot;
        public BetIntervalDto recoveryBetInterval;

        /// <summary>
        /// This dictionary is deserialized through DefaultInstanceInsteadOfEmptyArrayConverter.
        /// </summary>
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public Dictionary<int, int> earnedCollectionItems;
        public FreeSpinsForeverConfigurationDto fsfConfiguration;
    }
}
