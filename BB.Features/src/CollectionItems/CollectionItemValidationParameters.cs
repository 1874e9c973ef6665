/*
 * Holds a city id and a source string for validation; Source takes the constructor's eventName
 * argument.
 */
namespace BB.Features.CollectionItems
{
    public class CollectionItemValidationParameters
    {
        public readonly int CityId;
        public readonly string Source;

        public CollectionItemValidationParameters(int cityId, string eventName)
        {
            CityId = cityId;
            Source = eventName;
        }
    }
}
