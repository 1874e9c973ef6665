/*
 * Index and geometry helpers for a prize wheel and for a scrolling mini-game track with
 * milestones. Wheel indices wrap around the sector count. The finish check compares screen and
 * finish positions. The milestone helper picks a window of milestones around a progress range.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using BB.Utils;
  using BB.Bingo.RoomModules.Thanksgiving.Common.Models;

  internal class ThanksgivingUtils
  {
    public const float FullCircleDegrees = 360;

    /// <summary>
    /// Finds the largest sector value, then looks up the index of a sector holding that value.
    /// </summary>
    public static int IndexOfSectorWithMaxValue(IReadOnlyCollection<ThanksgivingWheelSectorModel> wheelSectorsModels)
    {
      var sectorsMaxValue = wheelSectorsModels.Max(x => x.Value);
      return wheelSectorsModels.IndexOf(x => x.Value == sectorsMaxValue);
    }

    /// <summary>
    /// For example, 8 sectors gives 45 degrees; because the division is in float, 0 sectors yields
    /// infinity instead of throwing.
    /// </summary>
    public static float CalculateSectorAngleDegrees(int sectorsCount)
    {
      return FullCircleDegrees / sectorsCount;
    }

    public static int GetDecrementedSectorIndex(
      int sectorIndex, 
      int decrementCount, 
      int sectorsTotalQuantity)
    {
      // Adds one full turn at most, so the result is in range only while decrementCount is at most
      // sectorsTotalQuantity. For example, index 1 minus 3 on 8 sectors gives -2, which becomes 6.
      var newIndex = sectorIndex - decrementCount;
      return newIndex >= 0 ? newIndex : sectorsTotalQuantity + newIndex;
    }

    public static int GetIncrementedSectorIndex(
      int sectorIndex,
      int incrementCount,
      int sectorsTotalQuantity)
    {
      var newIndex = sectorIndex + incrementCount;
      // For example, index 6 plus 3 on 8 sectors gives 9, which is past 7 and becomes 1.
      return newIndex <= sectorsTotalQuantity - 1 ? newIndex : newIndex - sectorsTotalQuantity;
    }

    public static bool IsFinishVisible(
      float rightScreenPosition,
      float leftFinishPosition,
      float rightFinishPosition,
      int finishVisibilityPercentage)
    {
      var width = rightFinishPosition - leftFinishPosition;
      var visibleWidthActual = rightScreenPosition - leftFinishPosition;
      // This is the share of the finish span lying left of the screen's right edge. For example, a
      // finish from 100 to 200 with the screen edge at 150 gives 50, which passes a threshold of
      // 50.
      var visibleWidthPercentActual = visibleWidthActual * 100 / width;

      return visibleWidthPercentActual >= finishVisibilityPercentage;
    }

    public static IReadOnlyList<ThanksgivingMilestoneModel> GetMilestonesToShowInMiniGame(
      IReadOnlyList<ThanksgivingMilestoneModel> milestones,
      int balancedInitialProgress,
      int balancedFinalProgress,
      int maxMilestonesOnScreen)
    {
      var milestonesWithoutFinalOne = milestones.Where(m => !m.IsLast).ToList();
      if (!milestonesWithoutFinalOne.Any())
      {
        return Array.Empty<ThanksgivingMilestoneModel>();
      }
      // Zero means no limit on the window, so every non-final milestone is shown.
      if (maxMilestonesOnScreen == 0)
      {
        return milestonesWithoutFinalOne;
      }

      // The window starts at the last milestone already reached at initial progress, or at the
      // first milestone if none has been reached.
      var visibleMilestonesStartIndex = milestonesWithoutFinalOne.IndexOf(
        milestonesWithoutFinalOne.LastOrDefault(
          x => x.BalancedPosition <= balancedInitialProgress) ?? milestonesWithoutFinalOne.First());
      // The window ends at the first milestone beyond final progress, or at the last one if none
      // lies beyond it.
      var visibleMilestonesEndIndex = milestonesWithoutFinalOne.IndexOf(
        milestonesWithoutFinalOne.FirstOrDefault(
          x => x.BalancedPosition > balancedFinalProgress) ?? milestonesWithoutFinalOne.Last());
      // Each end is widened by maxMilestonesOnScreen - 1 and clamped to the list. For example,
      // with positions 10 to 90 in steps of 10, progress 35 to 55 and a limit of 2, indices 2 to 5
      // widen to 1 to 6, giving 20 to 70.
      var startIndexAdjasted = Math.Max(visibleMilestonesStartIndex - maxMilestonesOnScreen + 1, 0);
      var endIndexAdjasted = Math.Min(visibleMilestonesEndIndex + maxMilestonesOnScreen - 1, milestonesWithoutFinalOne.Count - 1);

      return milestonesWithoutFinalOne.GetRange(
        startIndexAdjasted, 
        endIndexAdjasted - startIndexAdjasted + 1);
    }
  }
}
