/*
 * Wire wrapper holding the array of per-city star progress entries.
 */
namespace BB.Features.FasterProgression.Dto
{
    public class FasterProgressionStarsDataDto
    {
        public FasterProgressionStarsProgressDto[] starsProgresses;
    }
}
