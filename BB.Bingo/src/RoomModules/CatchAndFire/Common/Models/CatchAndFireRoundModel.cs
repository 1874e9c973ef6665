/*
 * Snapshot of a round's Catch and Fire progress on the current map; the level, the tier and the
 * offset within that level are derived once in the constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireRoundModel
    {
        public readonly float CurrentProgress;
        public readonly IReadOnlyList<CatchAndFirePreRoundSideWidgetModel> WidgetModels;
        public readonly CatchAndFireMapModel CurrentMap;
        public readonly CatchAndFireLevelModel CurrentLevelModel;
        public readonly int CurrentTier;
        public readonly float CurrentLevelProgress;
        public readonly bool IsRoundWidgetActive;

        public CatchAndFireRoundModel(float currentProgress, IReadOnlyList<CatchAndFirePreRoundSideWidgetModel> widgetModels, CatchAndFireMapModel currentMap, bool isRoundWidgetActive)
        {
            CurrentProgress = currentProgress;
            WidgetModels = widgetModels;
            CurrentMap = currentMap;
            IsRoundWidgetActive = isRoundWidgetActive;
            // Picks the level whose [Start, End) range holds the progress; First throws when
            // progress lies outside every level.
            CurrentLevelModel = currentMap.Levels.First(l => l.Start <= currentProgress && l.End > currentProgress);
            CurrentTier = CurrentLevelModel.TierId;
            // Offset from the level's start; for example, progress 12.5 in a level starting at 10
            // gives 2.5.
            CurrentLevelProgress = CurrentProgress - CurrentLevelModel.Start;
        }
    }
}
