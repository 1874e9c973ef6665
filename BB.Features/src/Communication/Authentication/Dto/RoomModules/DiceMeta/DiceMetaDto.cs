/*
 * Top-level dice meta data. It ties together item progress, collected counts and itemsOnCards, a
 * two-level dictionary keyed by integers at both levels.
 */
using System.Collections.Generic;
using Core.Utils;
using Monosyne.Utils;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta
{
    public class DiceMetaDto
    {
        public int meta_challenge_id;
        public bool add_bff_badge;
        public long timer;
        
        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
        public DiceMetaItemsProgressDto itemsProgress;
        public CollectedItemsDto collectedItems;
    }
}
