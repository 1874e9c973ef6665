/*
 * Handles a Link action by fetching the target feature and injecting it into the current feature
 * context, and reports an error through the base class when the feature can't be fetched.
 */
using System;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class LinkActionHandler : LinkActionBaseHandler<LinkAction>
    {
        public LinkActionHandler(IFeaturesFetcher featuresFetcher, ErrorHandling.IErrorHandler errorHandler)
            : base(ActionType.Link, featuresFetcher, errorHandler)
        {
        }

        /// <summary>
        /// The finally block calls context.Continue on success, when the feature is missing, and
        /// when the fetch or injection throws.
        /// </summary>
        protected override async Task OnHandleActionAsync(LinkAction action, IFeatureContext context)
        {
            try
            {
                var feature = FeaturesFetcher.Fetch(action.FeatureId);
                if (feature != null)
                {
                    // Starting, injection and the Completed result are signalled in that order,
                    // and only when the feature exists. A missing feature skips all three.
                    context.OnActionHandlingStarting(action);
                    await context.InjectAsync(feature, action.Preserve);
                    context.OnActionResult(action, global::Core.OperationResult.Completed);
                    return;
                }

                HandleFeatureMissingError(action.FeatureId, context);
            }
            finally
            {
                context.Continue();
            }
        }
        
        /// <summary>
        /// These codes are read by HandleFeatureMissingError in the base class.
        /// </summary>
        protected override int ExpireErrorCode => 15855;
        protected override int NotFoundErrorCode => 15853;
        protected override int NotFoundWithTimeShiftErrorCode => 15854;
    }
}
