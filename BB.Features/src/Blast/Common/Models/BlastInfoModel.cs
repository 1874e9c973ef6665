/*
 * Combines game data with the tutorial flag and progress counters: current and total levels, and
 * current and total boards.
 */
namespace BB.Features.Blast.Common.Models
{
  internal class BlastInfoModel
  {
    public readonly BlastGameDataModel GameData;
    public readonly bool IsShowTutorial;
    public readonly int CurrentLevelNumber;
    public readonly int TotalLevelsCount;
    public readonly int CurrentBoardNumber;
    public readonly int TotalBoards;

    /// <summary>
    /// Parameter names differ from the fields: currentBoardId fills CurrentBoardNumber, and
    /// isTutorialAvailable fills IsShowTutorial.
    /// </summary>
    public BlastInfoModel(BlastGameDataModel info, bool isTutorialAvailable, int currentLevel,
      int totalLevelAmount, int currentBoardId, int totalBoardAmount)
    {
      GameData = info;
      IsShowTutorial = isTutorialAvailable;
      CurrentLevelNumber = currentLevel;
      TotalLevelsCount = totalLevelAmount;
      CurrentBoardNumber = currentBoardId;
      TotalBoards = totalBoardAmount;
    }
  }
}
