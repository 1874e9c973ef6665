/*
 * Accepts a collection item id only when the current bingo session's city collection holds an item
 * with that id. Any other id is reported through the error handler and rejected.
 */
using BB.Bingo.Common.Session;
using BB.Features.CollectionItems;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    public class BelongToCityCollectionItemValidator : ICollectionItemValidator
    {
        private readonly IErrorHandler _errorHandler;
        private readonly IBingoSession _bingoSession;
        
        public BelongToCityCollectionItemValidator(IErrorHandler errorHandler, IBingoSession bingoSession)
        {
            _errorHandler = errorHandler;
            _bingoSession = bingoSession;
        }

        public bool Validate(int itemId, CollectionItemValidationParameters parameters)
        {
            if (_bingoSession.CityCollection.HasItems(i => i.Id == itemId))
                return true;

            // Rejection is reported, not thrown, so callers only see false. The city id in the
            // message comes from the parameters, while the check itself uses the session's
            // collection.
            _errorHandler.Handle(
                new ReportableError(30001,
                                    $"Try give collection reward with id {itemId} that not belong to city {parameters.CityId}! "));

            return false;
        }
    }
}
