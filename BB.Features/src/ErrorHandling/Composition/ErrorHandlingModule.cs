/*
 * Registers the error-handling services in the container: how error reports are signed, sent and
 * stored on disk, which handlers and popups react to errors, and which steps join the request
 * conveyors. Several registrations are keyed "ErrorHandlingModule", so the error reporter gets its
 * own signer, storage and directory without replacing the unkeyed ones other consumers resolve.
 */
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication.Common;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.ErrorHandling.ErrorReporter.Communication;
using BB.Features.ErrorHandling.Hax;
using BB.Features.ErrorHandling.Reconnect;
using BB.Features.ErrorHandling.Views;
using BB.Features.Settings;
using BB.Features.Zuul;
using Core.Settings;
using Core.Storage;
using Core.Utils;
using Ioc;
using ErrorStorage = BB.Features.ErrorHandling.ErrorReporter.ErrorStorage;

namespace BB.Features.ErrorHandling.Composition
{
	internal class ErrorHandlingModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			// Keyed, so only consumers that ask for this key get this signer, such as
			// ErrorReporterApi below.
			container.RegisterWithFallback<ISigner, ErrorSigner, DefaultErrorSigner>().Keyed("ErrorHandlingModule");

			container.Register<IErrorReporterApi, ErrorReporterApi>()
				.WithParameter(new CustomParameter(typeof(IRequestConveyor), c =>
				{
					// The API gets a RequestConveyor whose Steps are replaced with an empty array,
					// so it carries none of the conveyor steps, including those registered further
					// down.
					var requestConveyor = c.Resolve<RequestConveyor>();
					requestConveyor.Steps = Array<IRequestConveyorStep>.Empty;
					return requestConveyor;
				}))
				.WithParameter(new CustomParameter(typeof(ISigner), c => c.ResolveKeyed<ISigner>("ErrorHandlingModule"))
				);

			container.Register<IErrorHandlerContext, ErrorHandlerContext>().AsSelf().SingleInstance();
			container.Register<IAuthScopeInitializer, ErrorHandlerContextInitializer>();

			container.RegisterWithFallback<IReportBuilderSettings, ReportBuilderSettings, DefaultReportBuilderSettings>();
			container.RegisterWithFallback<IErrorReporterSettings, ErrorReporterSettings, DefaultErrorReporterSettings>();
			container.Register<IReportBuilder, ReportBuilder>();
			container.Register<IErrorReporter, ErrorReporter.ErrorReporter>();

			// The two handlers get one instance per lifetime scope, while the message provider is
			// a single instance for the whole container.
			container.Register<IErrorHandler, ErrorHandler>().InstancePerLifetimeScope();
			container.Register<ISilentErrorHandler, SilentErrorHandler>().InstancePerLifetimeScope();
			container.Register<IErrorMessageProvider, ErrorMessageProvider>().SingleInstance();

			// Registered twice: once among the unkeyed converters, alongside the reconnect
			// converter, and once keyed, so the server validation step below gets this converter
			// alone.
			container.Register<IErrorDescriptionToErrorCodeConverter, HaxErrorDescriptionToErrorCodeConverter>();
			container.Register<IErrorDescriptionToErrorCodeConverter, HaxErrorDescriptionToErrorCodeConverter>().Keyed("HaxErrorDescriptionToErrorCodeConverter");

			container.Register<IErrorDescriptionToErrorCodeConverter, ReconnectRequiredErrorDescriptionToErrorCodeConverter>();

			// Error reports live in the ErrorReports subdirectory of the game directory. This
			// keyed directory feeds the keyed file storage next, which ErrorStorage receives, and
			// each stored value passes through StringSerializer.
			container.RegisterDelegate<IDirectory>(r => r.Resolve<BB.Assets.Directories>().Game.Subdirectory("ErrorReports")).Keyed("ErrorHandlingModule");
			container.Register<IKeyValueStorage, DirectFilePerKeyValueStorage>().Keyed("ErrorHandlingModule").WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IDirectory), "ErrorHandlingModule")
				.WithParameter(new CustomParameter(typeof(IObjectSerializer), c => c.Resolve<StringSerializer>())
				);
			container.Register<StringSerializer>();
			container.Register<ErrorStorage>().WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IKeyValueStorage), "ErrorHandlingModule");
			container.Register<INetworkExecutionStrategyBuilder, NetworkExecutionStrategyBuilder>();
			container.Register<IShowErrorPopupCommand, ShowErrorPopupCommand>();
			container.Register<IMultipleSessionsHandler, MultipleSessionsHandler>();
			container.Register<IShowUpdatePopupCommand, ShowUpdatePopupCommand>();
			container.RegisterContentView<IMultipleSessionsPopup, MultipleSessionsPopup>();
			container.Register<IShowReconnectRequiredPopupCommand, ShowReconnectRequiredPopupCommand>();

			// The same logging step is registered for both the ordinary conveyors and the Zuul
			// conveyors, while the WAF headers step joins only the Zuul ones.
			container.Register<IRequestConveyorStep, InvalidResponseLoggingRequestConveyorStep>().SingleInstance();
			container.Register<IZuulRequestConveyorStep, InvalidResponseLoggingRequestConveyorStep>().SingleInstance();
			container.Register<IZuulRequestConveyorStep, WafHeadersRequestConveyorStep>().SingleInstance();

			container.Register<IWafExceptionHandler, WafExceptionHandler>().WithThreadEnvironment(Environment.Threads.Game);

			// Built once per lifetime scope tagged Authenticated, using the keyed Hax converter
			// rather than the unkeyed set.
			container.Register<IRequestConveyorStep, HandleServerValidationExceptionRequestConveyorStep>()
				.WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IErrorDescriptionToErrorCodeConverter), "HaxErrorDescriptionToErrorCodeConverter").InstancePerMatchingLifetimeScope("Authenticated");
		}
	}
}
