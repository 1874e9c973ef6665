/*
 * Sub-game card kinds numbered from 1; the default value 0 names neither member.
 */
namespace BB.Features.ScratchCards.Models;

internal enum ScratchCardsSubGameCardType
{
    Regular = 1,
    Promo = 2
}
