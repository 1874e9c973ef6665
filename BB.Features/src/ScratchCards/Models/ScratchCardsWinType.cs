/*
 * Win kinds; ProgressiveWin is 0, so an unset value reads as a progressive win.
 */
namespace BB.Features.ScratchCards.Models;

internal enum ScratchCardsWinType
{
    ProgressiveWin = 0,
    ItemWin = 1,
    GemWin = 2,
    RegularWin = 3,
    SuperItemWin = 4,
    SuperItemBigWin = 5
}
