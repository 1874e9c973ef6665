/*
 * Reply to the tooltip impression call, read as one processed flag.
 */
namespace BB.Bingo.RoomModules.MiniGames.Common.Communication
{
  public class MiniGameTooltipImpressionResponse
  {
    public bool processed;
  }
}
