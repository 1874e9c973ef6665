/*
 * Featured dock data that reward options carry.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class FeaturedDockTopItemDto
    {
        public int new_count;
        public int flag_type;
        public int max_available_card_order;
    }
}
