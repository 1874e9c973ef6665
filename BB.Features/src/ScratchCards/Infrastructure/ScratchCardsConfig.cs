/*
 * Stores timing values for scratch card presentation, with a shared Default instance built by an
 * object initializer. Default is readonly but its fields are public and writable, so a change to
 * any of them is seen by every reader of Default.
 */
namespace BB.Features.ScratchCards.Infrastructure
{
    internal class ScratchCardsConfig
    {
        public static readonly ScratchCardsConfig Default =
            new ScratchCardsConfig
            {
                RevealDelayMs = 100,
                ProgressDurationMs = 1000,
                MilestoneStepDelayMs = 200,
                FlashRevealAllDelayMs = 1000,
                FlashToolbarDelayMs = 1000,
            };
        public int RevealDelayMs;
        public int ProgressDurationMs;
        public int MilestoneStepDelayMs;
        public int FlashRevealAllDelayMs;
        public int FlashToolbarDelayMs;
	 }
}
