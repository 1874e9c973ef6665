/*
 * One promotion entry with an integer type code and its data; PlayerDto holds an array of these.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PromotionDto
    {
        public int type;
        public PromotionDataDto data;
    }
}
