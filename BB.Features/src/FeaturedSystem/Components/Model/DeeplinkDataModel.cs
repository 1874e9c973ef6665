/*
 * Plain mutable pair of city numbers with no behavior.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class DeeplinkDataModel
    {
        public int GeneralLastPlayedCity;
        public int LastPlayedNotCompletedCity;
    }
}
