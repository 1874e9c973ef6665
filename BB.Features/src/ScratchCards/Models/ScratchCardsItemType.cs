/*
 * Item sizes numbered from 1, so the default value 0 names no member.
 */
namespace BB.Features.ScratchCards.Models;

public enum ScratchCardsItemType
{
    Normal = 1,
    Big = 2,
    Super = 3,
    Mega = 4
}
