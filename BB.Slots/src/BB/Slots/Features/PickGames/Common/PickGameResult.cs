/*
 * Pick game result carrying only the last SpinResultModel response.
 */
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.PickGames.Common
{
    public class PickGameResult
    {
        public SpinResultModel LastResponse;
    }
}
