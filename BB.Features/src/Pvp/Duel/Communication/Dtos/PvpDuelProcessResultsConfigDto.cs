/*
 * Retry settings: a retry count and a delay in milliseconds.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpDuelProcessResultsConfigDto
    {
        public int retryCount;
        public int retryDelayMs;
    }
}
