/*
 * Places one background layer: group and order ids, position, tint components, scale and skew.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class BackgroundDto
    {
        public int backgroundTypeId;
        public int groupId;
        public int orderId;
        public int x;
        public int y;
        public float[] tint;
        public float scaleX;
        public float scaleY;
        public float skewX;
        public float skewY;
    }
}
