/*
 * Promotion details that pair an integer albumId with a string pictId.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PromotionDataDto
    {
        public int albumId;
        public string pictId;
    }
}
