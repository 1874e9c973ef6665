/*
 * Big win popup data: the win type and the coins won as a long.
 */
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PopupBigWinDto
    {
        public BigWinType type;
        public long coinsWon;
    }
}
