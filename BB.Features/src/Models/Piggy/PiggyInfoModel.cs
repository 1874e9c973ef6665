/*
 * Snapshot of the piggy feature's state: status, tier, credits, timers, promotions and display
 * flags, with derived checks for a frozen state and an active promotion. Disabled is a prebuilt
 * shared instance with empty arrays and an empty label.
 */
using System;
using System.Linq;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.OneReward;
using BB.Features.Piggy.Common.Data;
using Core.Utils;

namespace BB.Features.Models.Piggy
{
    public class PiggyInfoModel
    {
        /// <summary>
        /// One instance serves every caller, and because ShowInstruction and ShowingSource are
        /// settable, setting them here changes it for all of them.
        /// </summary>
        public static readonly PiggyInfoModel Disabled =
            new PiggyInfoModel(
                PiggyStatus.Disabled,
                OneRewardTier.None,
                0,
                Array<PiggyTimerModel>.Empty,
                Array<PiggyPromoModel>.Empty,
                string.Empty,
                false,
                PiggySource.Undefined,
                4);

        public readonly PiggyStatus Status;
        public readonly OneRewardTier Tier;
        public readonly int CreditsAmount;
        public readonly PiggyTimerModel[] Timers;
        public readonly PiggyPromoModel[] Promotions;
        public readonly string Label;
        public readonly int ModesCount;

        public PiggyInfoModel(
            PiggyStatus status,
            OneRewardTier tier,
            int creditsAmount,
            PiggyTimerModel[] timers,
            PiggyPromoModel[] promotions,
            string label,
            bool showInstruction,
            PiggySource showingSource,
            int modesCount)
        {
            Status = status;
            Tier = tier;
            CreditsAmount = creditsAmount;
            Timers = timers;
            Promotions = promotions;
            Label = label;
            ShowInstruction = showInstruction;
            ShowingSource = showingSource;
            ModesCount = modesCount;
        }

        public bool ShowInstruction { get; set; }
        /// <summary>
        /// True only if some timer has type PrsCelebration; a null Timers array reads as false.
        /// </summary>
        public bool IsFrozen => Timers?.Any(t => t.Type == PiggyTimerType.PrsCelebration) == true;
        public PiggySource ShowingSource { get; set; }

        /// <summary>
        /// Scans each promotion's own timers for a PiggyPromotion entry; Promotions and every
        /// promotion's Timers must be non-null, and Disabled's empty arrays give false.
        /// </summary>
        public bool IsPromoActive => 
            Promotions.Any(p => p.Timers.Any(t => t.Type == PiggyTimerType.PiggyPromotion));
    }
}
