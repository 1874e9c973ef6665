/*
 * Scratch card data that reward options carry as save_up.
 */
using BB.Features.ScratchCards.Models;

namespace BB.Features.Communication.Rewards.Dto
{
    public class ScratchCardsOptionsDto
    {
        public int id;
        public int theme_id;
        public ScratchCardsItemType item_type;
        public int points;
    }
}
