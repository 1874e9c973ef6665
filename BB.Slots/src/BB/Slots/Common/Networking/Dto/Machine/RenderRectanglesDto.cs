/*
 * One rectangle, given by an id, an x/y position, a width, a height and an integer rotation.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class RenderRectanglesDto
    {
        public int rectId;
        public int x;
        public int y;
        public int width;
        public int height;
        public int rotation;
    }
}
