/*
 * Plain data for tooltip text, display duration, HtgItems and minimum bet.
 */
namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
  public class MiniGameTooltipModel
  {
    public string Text;
    public int DisplayDurationS;
    public int[] HtgItems;
    public int MinBet;
  }
}
