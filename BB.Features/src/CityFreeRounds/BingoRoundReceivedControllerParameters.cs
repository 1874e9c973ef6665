/*
 * Inputs for BingoRoundReceivedController: the city to show and the expiration used for its
 * countdown.
 */
namespace BB.Features.CityFreeRounds
{
    public class BingoRoundReceivedControllerParameters
    {
        public int CityId;
        public long DateExpiration;
    }
}
