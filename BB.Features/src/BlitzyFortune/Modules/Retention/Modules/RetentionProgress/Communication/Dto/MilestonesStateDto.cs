/*
 * Holds the raw milestone step and the rescue count.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Dto
{
    internal class MilestonesStateDto
    {
        public int currentStep;
        public int rescueWheelsCount;
    }
}
