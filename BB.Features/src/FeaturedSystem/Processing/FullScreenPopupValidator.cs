/*
 * Checks that a full-screen popup's content view holds a container node with id "mc_placeholder".
 * When it is missing, it reports a featured-system prepare error through the injected error
 * handler. Validate runs the lookup and leaves reporting to a private helper, which builds the
 * message and attaches the feature as error context.
 */
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Model;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Processing
{
    public class FullScreenPopupValidator : IFullScreenPopupValidator
    {
        private readonly IErrorHandler _errorHandler;

        public FullScreenPopupValidator(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Only checks that the popup content has an "mc_placeholder" container. It reports error
        /// 15802 and returns false when it is missing.
        /// </summary>
        public bool Validate(IContentView view, FeatureModel feature)
        {
            bool imageLayerIsValid = true;

            if (view.Content.FindById<ContainerNode>("mc_placeholder") == null)
            {
                LogNodeNotFoundError("mc_placeholder", feature);
                imageLayerIsValid = false;
            }

            return imageLayerIsValid;
        }

        private void LogNodeNotFoundError(string whatIsNotFound, FeatureModel feature)
        {
            // With "mc_placeholder" passed in, the message reads "Fullscreen popup creating. Can
            // not find mc_placeholder".
            string errorMessage = "Fullscreen popup creating. Can not find " + whatIsNotFound;

            // Wrapping the feature in the error context ties the report to the feature whose popup
            // failed.
            _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(Errors.FeaturedSystemPrepareError, errorMessage)
                {ErrorContext = new FeatureErrorContext(feature)});
        }
    }
}
