/*
 * Error context for a star progress value that failed validation. It records the city id, the
 * progress value and a source string; its domain code and message come from the shared base.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using ErrorReporter = BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FasterProgression.Infrastructure.ErrorContext
{
    internal class StarProgressValidationErrorContext : FasterProgressionErrorContextBase
    {
        public readonly int CityId;
        public readonly int StarProgress;
        public readonly string Source;

        public StarProgressValidationErrorContext(int cityId, int starProgress, string source)
        {
            CityId = cityId;
            StarProgress = starProgress;
            Source = source;
        }
    }
}
