/*
 * Blocking settings: a bad-daub limit and two blocking durations in milliseconds.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpBlockingConfigDto
    {
        public int badDaubsLimit;
        public int badDaubsBlockingDurationMs;
        public int badBingoBlockingDurationMs;
    }
}
