/*
 * Shared timings, sound ids, layout modes, text settings and the tier-to-arrow-angle lookup for
 * the meter's animations and views. Durations are in milliseconds. Animator, fill action, movement
 * parameters and rewards table read these values instead of keeping their own.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using System.Collections.Generic;

    using BB.Features.Models.Rewards;
    using BB.Utils;

    using Monosyne;
    using Monosyne.Layouts.Segments;

    internal static class DaubOMeterConstants
    {
        public const int ArrowRotateDurationMs = 600;
        public const int UpdateTierAnimationDelayMs = 500;
        public const int MaxProgressValue = 100;
        /// <summary>
        /// Used by the fill action to format the animated percentage, so a value of 75 shows as
        /// "75%".
        /// </summary>
        public const string ProgressTextTemplate = "{0}%";
        public const int UpdateProgressDurationMs = 1000;
        /// <summary>
        /// Interval between reward switches in the rewards table's cycle.
        /// </summary>
        public const int ChangeRewardsTimeoutMs = 3000;
        /// <summary>
        /// Flight time of a collected item, passed to GetCollectItemMoveParams.
        /// </summary>
        public const int MoveItemDurationMs = 660;
        public const int ClaspDurationMs = 400;
        public const int RounsSummaryStateCompleteDelayMs = 1300;
        /// <summary>
        /// Upper bound used when choosing a color style by tier.
        /// </summary>
        public const int MaxTier = 5;
        public const float ClaspMarkerDevideCoeficient = 1.7f;

        public const string NextTierSoundId = "sound_next_tier";
        public const string BarFillingSoundId = "sound_bar_filling";
        public const string WinTierSoundId = "sound_big_win";
        public const string CollapseSoundId = "sound_collapse_mobile";
        public const string ExpandSoundId = "sound_expand_mobile";
        public const string FlySoundId = "sound_fly";
        public const string ReachedSoundId = "sound_reached";

        public const SegmentAlignMode RewardsHorizontalAligningMode = SegmentAlignMode.Center;
        public const SegmentAlignMode RewardsVerticalAligningMode = SegmentAlignMode.Center;

        /// <summary>
        /// Scale factor that GetCollectItemMoveParams passes for the flying item.
        /// </summary>
        public static readonly Vector2D MoveItemScale = new Vector2D(0.6f, 0.6f);

        /// <summary>
        /// All eight reward types listed here map to the same text mode.
        /// </summary>
        public static readonly Dictionary<RewardType, TextModes> RewardsTextModesSettings = new Dictionary<RewardType, TextModes>
        {
            { RewardType.CreditsWithoutMultiplier, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.Xp, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.FreePlayGameIds, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.WildMeter, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.Blotings, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.Utself, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.PremiumCredits, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth },
            { RewardType.PopupEvent, TextModes.CenterHorizontalAlignFullScaleByVerticalAndWidth }
        };

        /// <summary>
        /// Tiers 1 to 5 map to rising angles from -11 to 103, spaced 29 apart except the last step
        /// of 27. Any other tier, including 0 or 6, gives 0.
        /// </summary>
        public static int GetArrowAngleByTier(int tier)
        {
            switch (tier)
            {
                case 1:
                    return -11;
                case 2:
                    return 18;
                case 3:
                    return 47;
                case 4:
                    return 76;
                case 5:
                    return 103;
            }

            return 0;
        }
    }
}
