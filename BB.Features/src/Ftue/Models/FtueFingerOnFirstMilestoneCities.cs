/*
 * An immutable value holding the city id carried by the finger-on-first-milestone-cities step
 * context.
 */
namespace BB.Features.Ftue.Models
{
    public class FtueFingerOnFirstMilestoneCities
    {
        public readonly int CityId;

        public FtueFingerOnFirstMilestoneCities(int cityId)
        {
            CityId = cityId;
        }
    }
}
