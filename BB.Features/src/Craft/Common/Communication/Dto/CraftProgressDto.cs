/*
 * Server counters that CraftConverter copies into the progress pass's progress.
 */
namespace BB.Features.Craft.Common.Communication.Dto
{
    public class CraftProgressDto
    {
        public int currentEventAttempt;
        public int currentRound;
        public int currentTier;
    }
}
