/*
 * Holds one board's index, status, rewards, theme name and grid type in public writable fields
 * that the constructor sets. BlastDataModel keeps an array of these boards.
 */
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.Blast.Common.Models
{
  public class BlastBoardModel
  {
    public int Index;

    public BlastBoardStatus Status;

    public RewardModel[] Rewards;
    
    public string ThemeName;
    
    public string GridType;

    public BlastBoardModel(int index, BlastBoardStatus status, RewardModel[] rewards, string themeName,
      string gridType)
    {
      Index = index;
      Rewards = rewards;
      ThemeName = themeName;
      GridType = gridType;
      Status = status;
    }
  }
}
