/*
 * Pick crab payload: game data, inventory, round result and items on cards.
 */
using System.Collections.Generic;
using BB.Features.PickCrab.Common.Communication.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PickCrabDto
    {
        public PickCrabGameDataDto gameData;
        public PickCrabInventoryDto inventory;
        public PickCrabRoundDataDto roundResult;
        /// <summary>
        /// Nested dictionaries with integer keys at both levels; JSON object keys must parse as
        /// integers or deserialization fails.
        /// </summary>
        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
    }
}
