/*
 * Plain data holder for a city's carousel feature and visibility flags.
 */
namespace BB.Features.City.Models
{
    public class CarouselStateModel
    {
        public bool ComingSoon;
        public ulong FeatureId;
        public int FsEventId;
        public bool Hidden;
    }
}
