/*
 * Asks the faster progression facade whether an item is available in the city named by the
 * validation parameters. When it is not, the validator passes a reportable error to the error
 * handler, carrying the city, item and source, and then returns false.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FasterProgression.Infrastructure;
using BB.Features.FasterProgression.Infrastructure.ErrorContext;
using BB.Features.CollectionItems;
using ErrorReporter = BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FasterProgression.Collections
{
    /// <summary>
    /// Rejects blocked collection items and reports error 119000 for each one.
    /// </summary>
    internal class FasterProgressionCollectionItemValidator : ICollectionItemValidator
    {
        private readonly IFasterProgressionFacade _facade;
        private readonly IErrorHandler _errorHandler;

        public FasterProgressionCollectionItemValidator(IFasterProgressionFacade facade, IErrorHandler errorHandler)
        {
            _facade = facade;
            _errorHandler = errorHandler;
        }

        public bool Validate(int itemId, CollectionItemValidationParameters parameters)
        {
            // The lookup uses both the parameters' city and the item id.
            var isAvailable = _facade.IsCollectionItemAvailable(parameters.CityId, itemId);
            if (!isAvailable)
            {
                _errorHandler.Handle(new ErrorReporter.ReportableError(Errors.FasterProgressionCollectionItemValidationError, "Collection item is unavailable for the user")
                        .WithErrorContext(new CollectionItemValidationErrorContext(parameters.CityId, itemId, parameters.Source)));
            }
            // Returns the facade's answer unchanged, so a rejected item is reported and yields
            // false within the same call.
            return isAvailable;
        }
    }
}
