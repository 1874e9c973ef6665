/*
 * Tile kinds on a card; Ordinal is 0 and is therefore the default value.
 */
namespace BB.Features.ScratchCards.Models;

internal enum ScratchCardsTileType
{
    Ordinal = 0,
    Super = 1,
    Gem = 2,
    Item = 3,
    Progressive = 4
}
