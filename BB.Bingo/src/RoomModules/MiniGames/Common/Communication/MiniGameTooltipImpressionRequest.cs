/*
 * Authenticated request with no fields beyond the inherited base.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.MiniGames.Common.Communication
{
  public class MiniGameTooltipImpressionRequest : AuthenticatedRequestBase
  {
  }
}
