/*
 * Starting state for the mini game: kicks, aim speed, kick time limit, current tier, targets,
 * boost flag, and the tooltip and tutorial settings. KicksLeft, AimSpeedCyclesPerMinute,
 * CurrentTier and Targets have public setters and can change after construction. The readonly
 * fields and get-only properties are fixed once the constructor returns.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerMiniGameModel
    {
        // ReSharper disable UnassignedField.Global
        public readonly int KickTimeLimitS;

        public readonly bool IsBoostActive;

        public readonly WomenSoccerShotTooltipModel ShotTooltipModel;
        // ReSharper restore UnassignedField.Global

        public WomenSoccerMiniGameModel(
            int kicksLeft,
            float aimSpeedCyclesPerMinute,
            int kickTimeLimitS,
            WomenSoccerTierModel currentTier,
            bool isBoostActive,
            IReadOnlyList<WomenSoccerTargetModel> targets,
            WomenSoccerShotTooltipModel shotTooltipModel,
            WomenSoccerTutorialPopupModel tutorialPopup,
            int mode)
        {
            // Settable properties and readonly fields are both initialised here; this is the only
            // place the readonly and get-only members receive values.
            KicksLeft = kicksLeft;
            AimSpeedCyclesPerMinute = aimSpeedCyclesPerMinute;
            KickTimeLimitS = kickTimeLimitS;
            CurrentTier = currentTier;
            IsBoostActive = isBoostActive;
            Targets = targets;
            ShotTooltipModel = shotTooltipModel;
            TutorialPopup = tutorialPopup;
            Mode = mode;
        }
        
        public int KicksLeft { get; set; }

        public float AimSpeedCyclesPerMinute { get; set; }

        public WomenSoccerTierModel CurrentTier { get; set; }

        public IReadOnlyList<WomenSoccerTargetModel> Targets { get; set; }

        public WomenSoccerTutorialPopupModel TutorialPopup { get; }

        /// <summary>
        /// Stored as a plain int straight from the constructor; no range of values is checked here.
        /// </summary>
        public int Mode { get; }
    }
}
