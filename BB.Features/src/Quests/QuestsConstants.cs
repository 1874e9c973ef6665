/*
 * Shared timing values, display limits, the expiry text and layout names for the quests feature.
 * Timing values are in milliseconds.
 */
using System;
using BB.Features.Quests.Models;

namespace BB.Features.Quests
{
    public class QuestsConstants
    {
        public const Int32 QuestCheckTimeOutMs = 1000;
        public const Int32 QuestsTipShowingDelayMs = 100;
        public const Int32 QuestsDescProgressAnimationDurationMs = 800;
        public const Int32 QuestsDescProgressRange = 1;
        /// <summary>
        /// Allowed values for the maximum number of displayed modes; the default of 4 below is one
        /// of them.
        /// </summary>
        public static readonly Int32[] SupportedMaxDisplayedModesAmount = {4, 5, 6};
        public const Int32 QuestMaxDisplayedModesAmountDefault = 4;
        
        /// <summary>
        /// Shown as is; this text is not localized here.
        /// </summary>
        public const String QuestExpiredText = "Time's up!";
        
        /// <summary>
        /// Each layout constant's string value is what gets matched, not its field name.
        /// </summary>
        public const String CityLayout = "CityLayout";
        public const String ChefLayout = "ChefLayout";
        public const String DiceMetaLayout = "DiceMetaLayout";
        public const String ScratchCardsLayout = "SaveUpLayout";
        public const String BlastLayout = "BlastLayout";
        public const String GeneralLayout = "GeneralLayout";
        public const String AutoQuestPromoLayout = "AutoQuestPromoLayout";
        public const String CityMilestoneLayout = "CityMilestoneLayout";
    }
}
