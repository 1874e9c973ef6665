/*
 * Decides how component binding failures are reported and which of them stop binding. Unsupported
 * components, prepare errors and bind errors become reportable errors tagged with the feature's
 * error context, while load errors are only logged. ShouldThrow lets the binders continue past
 * bind failures except for buttons and complex components.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class FeatureBindingErrorHandler : IFeatureBindingErrorHandler
    {
        private readonly IErrorHandler _errorHandler;
        private readonly FeatureErrorContext _featureErrorContext;
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("FeatureBindingErrorHandler");

        public FeatureBindingErrorHandler(FeatureErrorContext featureErrorContext,IErrorHandler errorHandler)
        {
            _featureErrorContext = featureErrorContext;
            _errorHandler = errorHandler;
        }

        public void ComponentNotSupported(ComponentModel component)
        {
            var errorMessage = $"Component of type [{component.Type}] is not supported. {component}";
            // Reported under the bind error code, with the component's own string form in the
            // message.
            _errorHandler.Handle(new ReportableError(Errors.FeaturedSystemBindError, errorMessage) {ErrorContext = _featureErrorContext});
        }

        public void OnError(ComponentException e)
        {
            // Exception types other than these three fall through with no report and no log.
            switch (e)
            {
                case ComponentPrepareException prepareException:
                    _errorHandler.Handle(new ReportableError(Errors.FeaturedSystemPrepareError, "Can not prepare component", prepareException)
                    {
                        ErrorContext = _featureErrorContext
                    });
                    break;
                case ComponentLoadException loadException:
                    // Load errors are only logged and never reach the error handler, unlike the
                    // other two cases.
                    Log.Error("Can not load component", loadException);
                    break;
                case ComponentBindException bindException:
                    _errorHandler.Handle(new ReportableError(Errors.FeaturedSystemBindError, "Can not bind component", bindException) {ErrorContext = _featureErrorContext});
                    break;
            }
        }

        /// <summary>
        /// Example: a failed Button bind returns true, and the binder rethrows and aborts the tree.
        /// A failed bind of any other type returns false, so binding moves on to the next
        /// component.
        /// </summary>
        public bool ShouldThrow(ComponentException componentException)
        {
            // throw if a button or complex component hasn't bound
            return componentException.ComponentType.In(ComponentType.Button, ComponentType.ComplexComponent);
        }
    }
}
