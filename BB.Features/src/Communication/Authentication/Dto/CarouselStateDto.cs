/*
 * Carousel entry: a coming-soon int, a ulong feature id, an event id and a hidden flag.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class CarouselStateDto
    {
        public int comingSoon;
        public ulong featureId;
        public int fsEventId;
        public bool hidden;
    }
}
