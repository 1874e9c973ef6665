/*
 * Defines a bar with a current value, min and max bounds and an update type, plus a simpler
 * current-versus-goal counter.
 */
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Dtos.GetData
{
    public class ProgressBarDto
    {
        public int current;
        public int min;
        public int max;
        public UpdateProgressType updateProgressType;
    }

    public class ProgressDto
    {
        public int current;
        public int goal;
    }
}
