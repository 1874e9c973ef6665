/*
 * Checks a city's star progress through the faster progression facade and returns the facade's
 * verdict unchanged. When the check fails, it first hands the error handler a reportable error
 * that carries the city, the progress and the source as context.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.FasterProgression.Infrastructure.ErrorContext;
using BB.Features.Stars;
using ErrorReporter = BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FasterProgression.Stars
{
    /// <summary>
    /// Checks star progress against the city's stored limit and reports error 119001 when it is
    /// exceeded.
    /// </summary>
    internal class FasterProgressionStarsProgressValidator : IStarsProgressValidator
    {
        private readonly IFasterProgressionFacade _facade;
        private readonly IErrorHandler _errorHandler;

        public FasterProgressionStarsProgressValidator(IFasterProgressionFacade facade, IErrorHandler errorHandler)
        {
            _facade = facade;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// source plays no part in the check; it is only copied into the error context, so the
        /// report shows which caller submitted the progress.
        /// </summary>
        public bool Validate(int cityId, int progress, string source)
        {
            // A city with no stored limit always passes.
            var isValid = _facade.IsStarsProgressValid(cityId, progress);
            if (!isValid)
            {
                // Reporting does not alter the outcome: after the error is handled, the same false
                // is returned to the caller.
                _errorHandler.Handle(new ErrorReporter.ReportableError(Errors.FasterProgressionStarsProgressValidationError, "Progress exceeded CompleteProgress for the user")
                        .WithErrorContext(new StarProgressValidationErrorContext(cityId, progress, source)));
            }
            return isValid;
        }
    }
}
