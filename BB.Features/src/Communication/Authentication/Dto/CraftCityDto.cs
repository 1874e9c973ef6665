/*
 * Craft module data for a city: game data, inventory, round result and item placements in the same
 * two-level int-keyed map shape that ColoringDto, DiceDto and others use.
 */
using System.Collections.Generic;
using BB.Features.Craft.Common.Communication.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CraftCityDto
    {
        public CraftGameDataDto gameData;

        public CraftInventoryDto inventory;

        public CraftRoundDataDto roundResult;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
    }

    public class CraftRoundDataDto
    {
        public int totalWonSymbols;
    }
}
