/*
 * Server payload for a dock bonus: availability, an optional timer and a tier id.
 */
namespace BB.Features.FeaturedDocks.Dtos
{
    public class BonusDto
    {
        public bool available;
        public long? timer;
        public int tierId;
    }
}
