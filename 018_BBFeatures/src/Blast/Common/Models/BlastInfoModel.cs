namespace BB.Features.Blast.Common.Models
{
  /// <summary>
  /// CurrentLevelNumber and CurrentBoardNumber sit alongside their totals, for progress display.
  /// </summary>
  internal class BlastInfoModel
  {
    public readonly BlastGameDataModel GameData;
    /// <summary>
    /// Tells whether the intro tutorial should be shown for this event.
    /// </summary>
    public readonly bool IsShowTutorial;
    public readonly int CurrentLevelNumber;
    public readonly int TotalLevelsCount;
    public readonly int CurrentBoardNumber;
    public readonly int TotalBoards;

    public BlastInfoModel(BlastGameDataModel gameData, bool isShowTutorial, int currentLevelNumber,
      int totalLevelsCount, int currentBoardNumber, int totalBoards)
    {
      GameData = gameData;
      IsShowTutorial = isShowTutorial;
      CurrentLevelNumber = currentLevelNumber;
      TotalLevelsCount = totalLevelsCount;
      CurrentBoardNumber = currentBoardNumber;
      TotalBoards = totalBoards;
    }
  }
}
