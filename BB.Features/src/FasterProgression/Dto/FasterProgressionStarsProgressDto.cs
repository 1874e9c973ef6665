/*
 * Wire shape of one city's complete value and milestone list.
 */
namespace BB.Features.FasterProgression.Dto
{
    public class FasterProgressionStarsProgressDto
    {
        public int cityId;
        public int complete;
        public int[] milestones;
    }
}
