/*
 * Lists the four Lightning jackpot tiers, numbered from one to four.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
  internal enum LightningJackpotType
  {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named member.
    /// </summary>
    Mini = 1,
    Minor = 2,
    Major = 3,
    Grand = 4,
  }
}
