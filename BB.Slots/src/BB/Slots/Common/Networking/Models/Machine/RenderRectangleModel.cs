/*
 * Defines a render rectangle by id, with integer position, size and rotation; CellModel refers to
 * one through RectangleId.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class RenderRectangleModel
    {
        public int RectangleId;
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public int Rotation;
    }
}
