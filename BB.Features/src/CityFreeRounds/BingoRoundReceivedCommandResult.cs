/*
 * Pairs a free-round popup outcome with a city id; the shared None instance carries
 * FreeRoundPopupResult.None and city id 0.
 */
using BB.Features.CityFreeRounds.Views;

namespace BB.Features.CityFreeRounds
{
    public class BingoRoundReceivedCommandResult
    {
        public FreeRoundPopupResult PopupResult;
        public int CityId;

        public static readonly BingoRoundReceivedCommandResult None = new BingoRoundReceivedCommandResult
        {
            PopupResult = FreeRoundPopupResult.None
        };
    }
}
