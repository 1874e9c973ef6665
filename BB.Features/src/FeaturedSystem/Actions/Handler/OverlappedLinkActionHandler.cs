/*
 * Handles an overlapped link action by looking up the feature it points to and running that
 * feature at once. The feature is processed in a child view context. If the feature is found, the
 * context is told that handling started, the feature is processed and awaited, and then a
 * Completed result is reported. If the feature is missing, the base class's missing-feature error
 * handling runs instead.
 */
using System;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    internal class OverlappedLinkActionHandler : LinkActionBaseHandler<OverlappedLinkAction>
    {
        private readonly Func<IFeatureProcessor> _featureProcessorFunc;

        public OverlappedLinkActionHandler(
            IFeaturesFetcher featuresFetcher, IErrorHandler errorHandler, Func<IFeatureProcessor> featureProcessorFunc)
            : base(ActionType.OverlappedLinkAction, featuresFetcher, errorHandler)
        {
            _featureProcessorFunc = featureProcessorFunc;
        }

        /// <summary>
        /// These codes are supplied to the base class for the expired, not-found and
        /// not-found-with-time-shift cases; the values are used as given.
        /// </summary>
        protected override int ExpireErrorCode => 15862;
        protected override int NotFoundErrorCode => 15860;
        protected override int NotFoundWithTimeShiftErrorCode => 15861;

        protected override async Task OnHandleActionAsync(OverlappedLinkAction action, IFeatureContext context)
        {
            // Fetch returns null when the feature is not available, and that null case goes to the
            // error branch.
            FeatureModel featureModel = FeaturesFetcher.Fetch(action.FeatureId);
            if (featureModel != null)
            {
                context.OnActionHandlingStarting(action);

                // The child context is disposed as soon as processing finishes, before the
                // Completed result is reported.
                using (var childContext = context.ViewContext.CreateChild())
                {
                    // Processes this one feature as a single-element array. The true flag is
                    // forwarded as is.
                    await _featureProcessorFunc().ProcessFeaturesImmediatelyAsync(
                        context.Controller, new[] { featureModel }, childContext, true);
                }
                
                context.OnActionResult(action, Core.OperationResult.Completed);
            }
            else
            {
                // No start or result callback is raised on this path. Only the missing-feature
                // error is handled.
                HandleFeatureMissingError(action.FeatureId, context);
            }
        }
    }
}
