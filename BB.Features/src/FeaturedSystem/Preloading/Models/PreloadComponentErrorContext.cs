/*
 * Error report for a component preload. It uses the featured-system domain code and names the
 * component id in the message. It copies the aggregated error lines at construction, so errors
 * added afterwards are not included.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FeaturedSystem.Preloading.Models
{
    public class PreloadComponentErrorContext : ErrorContextBase
    {
        public string preloading_errors;

        public override DomainCode DomainCode { get; }

        public override string DomainMessage { get; }

        public PreloadComponentErrorContext(PreloadComponentModel preloadComponentModel)
        {
            DomainCode = DomainCode.FeaturedSystem;
            DomainMessage = $"Feature preloading: {preloadComponentModel.Component.ComponentId}.";

            preloading_errors = preloadComponentModel.ErrorsAggregator.GetErrorsMessage();
        }
    }
}
