/*
 * Holds a settable flag for whether flash scratch is on.
 */
namespace BB.Features.ScratchCards.Common
{
    internal class ScratchCardsInfoProvider : IScratchCardsInfoProvider
    {
        public bool IsFlashScratch { get; set; }
    }
}
