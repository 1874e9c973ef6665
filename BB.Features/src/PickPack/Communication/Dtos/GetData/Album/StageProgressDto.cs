/*
 * Progress counter and completion flags, copied straight into the stage model.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class StageProgressDto
    {
        public int current;
        public bool isCompleted;
        public bool showCompleteAnimation;
    }
}
