/*
 * Filled from the reveal key in CityModuleDto: skin, hidden-mode flag, balance, collected count
 * and item placements on cards.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Authentication.Dto
{
    public class GemsCardsDto
    {
        public string skinName;

        public bool isHiddenMode;

        public int balance;

        public int collectedItems;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
    }
}
