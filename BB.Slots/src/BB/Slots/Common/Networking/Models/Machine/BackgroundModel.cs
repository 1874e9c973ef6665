/*
 * Places one background element by type, group and draw order, with its position, tint channels,
 * scale and skew.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class BackgroundModel
    {
        public int TypeId;
        public int GroupId;
        public int OrderId;
        public int X;
        public int Y;
        public float[] Tint;
        public float ScaleX;
        public float ScaleY;
        public float SkewX;
        public float SkewY;
    }
}
