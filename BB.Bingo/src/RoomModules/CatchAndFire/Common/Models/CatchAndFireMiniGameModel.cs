/*
 * Tracks a Catch and Fire mini-game moving from a previous progress value to a current one,
 * measured against the previous map's levels. The constructor keeps the original inputs and checks
 * whether current progress sits exactly on a non-path level's end. It then calls
 * CalculateProgressLevels to find the level the run starts in and the level it ends in.
 * IsTierRecomplete compares those two levels with the current progress.
 */
using System;
using System.Linq;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireMiniGameModel
    {
        public readonly float CurrentProgress;
        public readonly CatchAndFireMapModel CurrentMap;
        public readonly CatchAndFireMapModel PreviousMap;

        public readonly int OriginalProgress;
        public readonly float OriginalPreviousProgress;
        public readonly int OriginalCollectedItems;
        public readonly bool IsTierEndReached;

        public readonly int TutorialDisplayDurationMs;
        public readonly int RequiredCollectedItemsCount;
        public float PreviousProgress { get; private set; }
        public CatchAndFireLevelModel StartProgressLevel { get; private set; }
        public CatchAndFireLevelModel EndProgressLevel { get; private set; }
        public int CollectedItems { get; set; }
        public bool IsTutorialShouldBeShown { get; set; }
        /// <summary>
        /// True when progress moves past the end of a path level; for example, a start level of
        /// path [0,10) with CurrentProgress 11.
        /// </summary>
        public bool IsPhaseTransition => CurrentProgress > StartProgressLevel.End && StartProgressLevel.IsPathPhase;
        /// <summary>
        /// Returns the Start of the first path level beyond PreviousProgress; First throws when no
        /// such level exists.
        /// </summary>
        public int NextTierStartProgress => PreviousMap.Levels.First(l => l.Start > PreviousProgress && l.IsPathPhase).Start;

        public CatchAndFireMiniGameModel(float currentProgress, CatchAndFireMapModel currentMap, float previousProgress, CatchAndFireMapModel previousMap, int collectedItems, int originalProgress, bool isTutorialShouldBeShown, int tutorialDisplayDurationMs, int requiredCollectedItemsCount)
        {
            CurrentProgress = currentProgress;
            CurrentMap = currentMap;
            PreviousMap = previousMap;
            CollectedItems = collectedItems;
            OriginalProgress = originalProgress;
            IsTutorialShouldBeShown = isTutorialShouldBeShown;
            TutorialDisplayDurationMs = tutorialDisplayDurationMs;
            RequiredCollectedItemsCount = requiredCollectedItemsCount;

            OriginalPreviousProgress = previousProgress;
            OriginalCollectedItems = collectedItems;
            // True only when the current progress equals the End of a non-path level exactly, so
            // 30.7 does not match an End of 30.
            IsTierEndReached = this.PreviousMap.Levels.Where(l => !l.IsPathPhase).Select(l => l.End).Any(end => end == currentProgress);
            // Must run last, because IsPhaseTransition reads CurrentProgress and PreviousMap,
            // which are set above.
            CalculateProgressLevels(previousProgress);
        }

        public void CalculateProgressLevels(float startProgress)
        {
            PreviousProgress = startProgress;
            // Finds the level holding startProgress in the half-open range [Start, End); First
            // throws when none does, for example when progress equals the last level's End.
            StartProgressLevel = PreviousMap.Levels.First(l => PreviousProgress >= l.Start && PreviousProgress < l.End);
            // On a phase transition, the end level is the one that starts where the start level
            // ends; for example, path [0,10) with CurrentProgress 11 gives the level starting at
            // 10.
            EndProgressLevel = IsPhaseTransition ? PreviousMap.Levels.First(l => l.Start == StartProgressLevel.End) : StartProgressLevel;
        }

        public bool IsTierRecomplete()
        {
            var isTierChanged = StartProgressLevel.TierId != EndProgressLevel.TierId;
            var isProgressPastEnd = (CurrentProgress > EndProgressLevel.End) && !EndProgressLevel.IsPathPhase;
            var isNotLastLevel = EndProgressLevel != PreviousMap.Levels.Last();
            // True when the tier differs between the two levels, or when progress passes the End
            // of a non-path end level that is not the map's last; for example, non-path [10,12)
            // with CurrentProgress 13.
            return isTierChanged || (isNotLastLevel && isProgressPastEnd);
        }
    }
}
