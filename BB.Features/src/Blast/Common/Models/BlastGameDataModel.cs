/*
 * Carries the game and theme ids, the number of extra picks left and whether a pick can be made.
 * BlastInfoModel exposes this object as GameData.
 */
namespace BB.Features.Blast.Common.Models
{
  internal class BlastGameDataModel
  {
    public readonly int GameId;
    public readonly int ThemeId;
    public readonly int ExtraPickBalance;
    public readonly bool IsPickAvailable;
    
    public BlastGameDataModel(int gameId, int themeId, int extraPickBalance, bool isPickAvailable)
    {
      GameId = gameId;
      ThemeId = themeId;
      ExtraPickBalance = extraPickBalance;
      IsPickAvailable = isPickAvailable;
    }
  }
}
