/*
 * Mutable per-city state on an island map: stars, lock, highlight and next-unlock flags, plus the
 * island the city belongs to.
 */
namespace BB.Features.Facelift.Model
{
    public sealed class IslandCityViewModel 
    {
        public int StarsAmount { get; set; }
        public bool Locked { get; set; }
        public bool Highlighted { get; set; }
        public bool UnlocksNextCity { get; set; }

        public IslandViewModel Island { get; set; }
    }
}
