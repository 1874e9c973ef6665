/*
 * Holds a flag, both readable and writable, for whether flash scratch is on.
 */
namespace BB.Features.ScratchCards.Common;

internal interface IScratchCardsInfoProvider
{
    bool IsFlashScratch { get; set; }
}
