/*
 * Positions one cell by its order in the group and its render rectangle id, with integer position,
 * size and rotation.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class CellModel
    {
        public int OrderId;
        public int RectangleId;
        public int GroupId;
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public int Rotation;
    }
}
