using System.Linq;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Bingo.RoomModules.Bee.Common.Models
{
    /// <summary>
    /// The bee's state after a round, as the server answered it: lives and progress before and
    /// after the round, the map it plays on now and the one it played on (they differ after a big
    /// win), and the feature that sells lives.
    /// </summary>
    internal class BeeMiniGameModel
    {
        public readonly int LivesCount;
        public readonly int PreviousLivesCount;
        public readonly int CurrentMilestoneValue;
        public readonly int PreviousMilestoneValue;
        public readonly BeeMapModel CurrentMap;
        public readonly BeeMapModel OldMap;
        public readonly bool IsBigWinReached;
        public readonly bool IsFastModeActive;
        /// <summary>
        /// The round's progress points and the extra points it got on top of them.
        /// </summary>
        public readonly int ProgressPoints;
        public readonly int AdditionalMilestoneValue;
        public readonly bool IsTutorialShouldBeShowed;
        public readonly int TutorialDisplayDurationMs;
        public readonly FeatureModel PurchaseFeature;

        public BeeMiniGameModel(int livesCount, int previousLivesCount, int currentMilestoneValue, int previousMilestoneValue,
            BeeMapModel currentMap, BeeMapModel oldMap, bool isBigWinReached, bool isFastModeActive, int progressPoints,
            int additionalMilestoneValue, bool isTutorialShouldBeShowed, int tutorialDisplayDurationMs, FeatureModel purchaseFeature)
        {
            LivesCount = livesCount;
            PreviousLivesCount = previousLivesCount;
            CurrentMilestoneValue = currentMilestoneValue;
            PreviousMilestoneValue = previousMilestoneValue;
            CurrentMap = currentMap;
            OldMap = oldMap ?? currentMap;
            IsBigWinReached = isBigWinReached;
            IsFastModeActive = isFastModeActive;
            ProgressPoints = progressPoints;
            AdditionalMilestoneValue = additionalMilestoneValue;
            IsTutorialShouldBeShowed = isTutorialShouldBeShowed;
            TutorialDisplayDurationMs = tutorialDisplayDurationMs;
            PurchaseFeature = purchaseFeature;
        }

        /// <summary>
        /// The round moved the bee up (a big win ends on a new map, so its value may be lower).
        /// </summary>
        public bool IsWin => IsBigWinReached || CurrentMilestoneValue > PreviousMilestoneValue;

        /// <summary>
        /// The round took the bee's last life: it fell back to where its milestone starts.
        /// </summary>
        public bool IsFall => !IsWin && CurrentMilestoneValue < PreviousMilestoneValue;

        public bool IsLifeLost => !IsWin && (IsFall || LivesCount < PreviousLivesCount);

        /// <summary>
        /// The value of the final milestone of the map the round was played on: reaching it is the
        /// big win.
        /// </summary>
        public int BigWinValue => OldMap.Milestones.Count == 0 ? 0 : OldMap.Milestones.Last().EndValue;

        /// <summary>
        /// The milestone of the played map the value lies in (the first one below its start).
        /// </summary>
        public BeeMilestoneModel GetMilestone(BeeMapModel map, int value)
        {
            return map.Milestones.LastOrDefault(m => value >= m.StartValue) ?? map.Milestones.FirstOrDefault();
        }
    }
}
