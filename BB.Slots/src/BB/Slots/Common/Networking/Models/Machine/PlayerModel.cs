/*
 * Captures the player's state on a machine: default and previous bet choices, gifted spins,
 * recovery bet, jackpots, city progression, personal progressives, locked symbols, promotions,
 * collection items and free-spins-forever. The Has properties turn null checks and positive-number
 * checks into flags.
 */
using System.Collections.Generic;
using BB.Features.City.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.FreeSpinsForever.Common.Model;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PlayerModel
    {
        public int DefaultTier;
        public int DefaultMinBet;
        public int ProgressionGoal;
        public int SpinRoundTotalJackpot;
        public int PaylineCount;
        public int PreviousBetTier;
        public int GiftedSpins;
        public int GiftedSpinBet;
        public bool IsGiftedSpinUsed;
        public int RecoveryTotalBet;
        public BetIntervalModel RecoveryBetInterval;
        public JackpotsV2Model JackpotV2;
        public CityProgressModel Progression;
        public PersonalProgressiveInfoModel PersonalProgressive;
        public PersonalProgressiveV2InfoModel PersonalProgressiveV2;
        public LockedSymbolsFrameModel LockedSymbols;
        public PromotionModel Promotions;
        public Dictionary<int, int> EarnedCollectionItems;
        public FreeSpinsForeverModel FreeSpinsForever;

        public bool HasPersonalProgressive => PersonalProgressive != null;
        public bool HasPersonalProgressiveV2 => PersonalProgressiveV2 != null;
        public bool HasJackpotsV2 => JackpotV2 != null;
        public bool HasProgression => Progression != null;
        /// <summary>
        /// For this and the next two checks, zero or a negative value counts as not set.
        /// </summary>
        public bool HasDefaultMinBet => DefaultMinBet > 0;
        public bool HasPreviousBetTier => PreviousBetTier > 0;
        public bool HasRecoveryTotalBet => RecoveryTotalBet > 0;
        /// <summary>
        /// Zero counts as a jackpot total here, so only a negative value reads as none: 0 gives
        /// true, -1 gives false.
        /// </summary>
        public bool HasSpinRoundJackpot => SpinRoundTotalJackpot >= 0;
        /// <summary>
        /// Reads through Promotions without a null check, so Promotions must be set before this is
        /// used.
        /// </summary>
        public bool HasActivePromotions => Promotions.HasActivePromo;

        public bool HasFreeSpinsForever => FreeSpinsForever != null;
    }
}
