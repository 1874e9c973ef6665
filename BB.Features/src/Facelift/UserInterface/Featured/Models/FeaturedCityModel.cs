/*
 * Wraps a City item and exposes its id as CityId; PlayersCount is set later and stays outside
 * inherited equality.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
    public class FeaturedCityModel
        : FeaturedModel
    {
        public FeaturedCityModel(Item item)
            : base(item)
        {
            CityId = item.Id;
        }
        
        public int CityId { get; }
        public int PlayersCount { get; set; }
    }
}
