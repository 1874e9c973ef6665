/*
 * Error context for a collection item that failed validation. It records the city id, the item id
 * and a source string, and takes its domain code and message from the shared base.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using ErrorReporter = BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FasterProgression.Infrastructure.ErrorContext
{
    internal class CollectionItemValidationErrorContext : FasterProgressionErrorContextBase
    {
        public readonly int CityId;
        public readonly int ItemId;
        public readonly string Source;

        public CollectionItemValidationErrorContext(int cityId, int itemId, string source)
        {
            CityId = cityId;
            ItemId = itemId;
            Source = source;
        }
    }
}
