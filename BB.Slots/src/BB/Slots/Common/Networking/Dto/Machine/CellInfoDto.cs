/*
 * Ties a cell group to a reel, with spin direction settings.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class CellInfoDto
    {
        public int reelId;
        public int cellGroupId;
        public int spinDirection;
        public int reverseSpin;
    }
}
