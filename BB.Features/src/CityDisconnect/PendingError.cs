/*
 * Lists the error codes a pending round can carry, with explicit values from 0 for NoError up to
 * 5.
 */
namespace BB.Features.CityDisconnect
{
    public enum PendingError
    {
        NoError = 0,
        BingoProcessRoundInvalid = 1,
        BingoClaimAlreadyProcessed = 2,
        BingoDisconnectAlreadyProcessed = 3,
        BingoProcessRoundEmpty = 4,
        BingoProcessRoundException = 5
    }
}
