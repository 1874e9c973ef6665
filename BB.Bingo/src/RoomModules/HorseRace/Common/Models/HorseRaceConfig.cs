/*
 * Tunable horse race settings held in public mutable fields. Names ending in Ms hold milliseconds,
 * and Default supplies a fallback value for every field.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceConfig
    {
        public int TierMaxRewardsAmount;
        public int MaxRewardsPerRotation;
        public int BingoWinAnimationFlyDurationMs;
        public int HorseRaceRunDurationMs;
        public int EndMinigameDelayMs;
        public int SummaryRewardFlyOutDelayMs;
        public int SummaryAnnounceAnimationTimeMs;
        public int SummaryAnnouncesDelayMs;
        public string[] BotParticipantPopupTexts;
        public string[] UserParticipantPopupTexts;
        public string[] BotParticipantWinBcsTooltipTexts;
        public string[] BotParticipantLoseBcsTooltipTexts;
        public int UserAndBotIntervalTooltipNotShowMs;
        public bool ShowBcsTooltip;
        public bool ShowMilestoneTooltip;
        public int CityMusicLowVolume;
        public int FadeCityMusicVolumeDurationMs;
        public float BcsUserOffsetRatio;
        /// <summary>
        /// Puddle scale states are grouped by string key, and each key maps to an array of
        /// scale/state pairs.
        /// </summary>
        public Dictionary<string, HorseRacePuddleScaleStateModel[]> PuddleScaleStates;

        /// <summary>
        /// Default is a single static shared instance, so writing to its fields changes what every
        /// user of Default sees. Its text arrays and puddle map start empty rather than null, so
        /// code can iterate or look them up without a null check.
        /// </summary>
        public static readonly HorseRaceConfig Default = new HorseRaceConfig
        {
            TierMaxRewardsAmount = 2,
            MaxRewardsPerRotation = 1,
            BingoWinAnimationFlyDurationMs = 500,
            HorseRaceRunDurationMs = 3000,
            EndMinigameDelayMs = 1000,
            SummaryRewardFlyOutDelayMs = 200,
            SummaryAnnounceAnimationTimeMs = 250,
            SummaryAnnouncesDelayMs = 1000,
            BotParticipantPopupTexts = new string[0],
            UserParticipantPopupTexts = new string[0],
            BotParticipantWinBcsTooltipTexts = new string[0],
            BotParticipantLoseBcsTooltipTexts = new string[0],
            UserAndBotIntervalTooltipNotShowMs = 0,
            ShowBcsTooltip = false,
            ShowMilestoneTooltip = false,
            CityMusicLowVolume = 0,
            FadeCityMusicVolumeDurationMs = 500,
            BcsUserOffsetRatio = 0.33f,
            PuddleScaleStates = new Dictionary<string, HorseRacePuddleScaleStateModel[]>()
        };
    }
}
