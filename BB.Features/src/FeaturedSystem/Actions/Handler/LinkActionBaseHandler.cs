/*
 * Shared base for handlers whose action model is a link action. It keeps the features fetcher for
 * subclasses and turns on PreventParallelHandling. HandleFeatureMissingError builds a reportable
 * error when a linked feature can't be fetched. Subclasses supply three error codes, and that
 * method picks one from the server-time check and the state of the context's own feature before
 * passing the error to the error handler.
 */
using BB.Features.ErrorHandling;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public abstract class LinkActionBaseHandler<TActionModel> : ActionHandlerBase<TActionModel>
        where TActionModel : Actions.Model.LinkActionBase
    {
        private readonly IErrorHandler _errorHandler;
        protected readonly IFeaturesFetcher FeaturesFetcher;

        protected LinkActionBaseHandler(Actions.Model.ActionType actionType, IFeaturesFetcher featuresFetcher, IErrorHandler errorHandler)
            : base(actionType)
        {
            FeaturesFetcher = featuresFetcher;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Overridden to true for every handler derived from this class.
        /// </summary>
        protected override bool PreventParallelHandling => true;

        protected abstract int ExpireErrorCode { get; }
        protected abstract int NotFoundErrorCode { get; }
        protected abstract int NotFoundWithTimeShiftErrorCode { get; }

        protected void HandleFeatureMissingError(ulong featureId, IFeatureContext context)
        {
            var domainMessage = $"Can't fetch the feature {featureId} for action (feature Id){context.ContextModel.Id}";
            // The full message adds the Uid and the client-to-server time delta in milliseconds;
            // DomainMessage keeps only the part without them.
            var message = $"{domainMessage}/(Uid){context.ContextModel.Uid} TimeDelta:{ServerTime.ClientToServerTimeDelta.TotalMilliseconds}";
            
            // This fetch uses the context's own feature id, not the featureId argument, and its
            // result only chooses the error code.
            var fetcherModel = FeaturesFetcher.Fetch(context.ContextModel.Id);
            // If client time is accepted, a null or expired context feature gives ExpireErrorCode
            // and anything else gives NotFoundErrorCode. Otherwise NotFoundWithTimeShiftErrorCode
            // is used whatever the fetch returned. For LinkActionHandler, an expired context
            // feature within the threshold gives 15855.
            var errorCode = ServerTime.ClientTimeAcceptsThreshold
                ? fetcherModel == null || fetcherModel.IsExpired ? ExpireErrorCode : NotFoundErrorCode
                : NotFoundWithTimeShiftErrorCode;

            _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(errorCode, message, null)
                {DomainMessage = domainMessage});
        }
    }
}
