/*
 * Recompletion settings: an enabled flag, a reward value and a round number.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class RecompletionDto
    {
        public bool is_enabled;
        public int reward;
        public int round;
    }
}
