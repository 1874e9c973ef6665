/*
 * Lists the three states a Lightning jackpot can take.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
  internal enum LightningJackpotState
  {
    Disabled,
    Enabled,
    Locked,
  }
}
