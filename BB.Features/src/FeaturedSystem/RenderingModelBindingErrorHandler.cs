/*
 * Turns component rendering and binding failures into reports. Unsupported components and bind
 * errors are reported with code 15803 and prepare errors with 15802, each tagged with the error
 * context given at construction. Load errors are only logged. ShouldThrow looks only at the
 * exception's ComponentType.
 */
namespace BB.Features.FeaturedSystem{
    using BB.Features.ErrorHandling;
    using BB.Features.ErrorHandling.ErrorReporter;
    using BB.Features.FeaturedSystem.Components.Model;
    using BB.Features.FeaturedSystem.Features.Content.Binding;
    using BB.Utils;
    using XLog;

    public class RenderingModelBindingErrorHandler : IRenderingModelBindingErrorHandler
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(RenderingModelBindingErrorHandler));

        private readonly IErrorHandler _errorHandler;
        private readonly ErrorContextBase _errorContext;

        public RenderingModelBindingErrorHandler(
            ErrorContextBase errorContext,
            IErrorHandler errorHandler)
        {
            _errorContext = errorContext;
            _errorHandler = errorHandler;
        }

        public void ComponentNotSupported(ComponentModel component)
        {
            // The component's own string form is appended so the report shows which instance
            // failed.
            var componentNotSupportedMessage = $"Component of type [{component.Type}] is not supported. {component}";
            this._errorHandler.Handle(
                new ReportableError(
                    errorCode: 15803,
                    message: componentNotSupportedMessage)
                {
                    ErrorContext = this._errorContext
                });
        }

        public void OnError(ComponentException e)
        {
            // Matches on the exception's runtime type, and the first matching case wins; a
            // ComponentException of any other type is neither logged nor reported.
            switch (e)
            {
                case ComponentPrepareException prepareException:
                    this._errorHandler.Handle(
                        new ReportableError(
                            errorCode: 15802,
                            message: "Can not prepare component",
                            exception: prepareException)
                        {
                            ErrorContext = this._errorContext
                        });
                    break;

                case ComponentLoadException loadException:
                    // Load failures go only to the log, not to the error handler.
                    Log.Error("Can not load component", loadException);
                    break;

                case ComponentBindException bindException:
                    this._errorHandler.Handle(
                        new ReportableError(
                            errorCode: 15803,
                            message: "Can not bind component",
                            exception: bindException)
                        {
                            ErrorContext = this._errorContext
                        });
                    break;
            }
        }

        public bool ShouldThrow(ComponentException componentException)
        {
            // Decided by component type alone, checked against Button and ComplexComponent,
            // whatever kind of exception it is.
            return componentException.ComponentType.In(ComponentType.Button, ComponentType.ComplexComponent);
        }
    }
}
