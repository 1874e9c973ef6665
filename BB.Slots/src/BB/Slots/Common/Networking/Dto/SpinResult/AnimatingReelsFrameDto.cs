/*
 * Lists reel animations for a frame, each giving a type string and the cell groups it applies to;
 * both classes inherit the FrameDto fields.
 */
namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class AnimatingReelsAnimationDto : FrameDto
    {
        public string type;
        public int[] cellGroups;
    }

    public class AnimatingReelsFrameDto : FrameDto
    {
        public AnimatingReelsAnimationDto[] animations;
    }
}
