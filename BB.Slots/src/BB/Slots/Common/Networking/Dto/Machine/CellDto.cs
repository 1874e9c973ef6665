/*
 * Places one reel cell: order, rect and group ids, plus position, size and rotation.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class CellDto
    {
        public int orderId;
        public int rectId;
        public int groupId;
        public int x;
        public int y;
        public int width;
        public int height;
        public int rotation;
    }
}
