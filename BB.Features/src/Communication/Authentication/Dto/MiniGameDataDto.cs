/*
 * Bet options and tooltip data for a mini-game.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class MiniGameDataDto
    {
        public MiniGameBetDto[] bets;
        public MiniGameTooltipDto tooltip;
    }
}
