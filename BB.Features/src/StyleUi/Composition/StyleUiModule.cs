/*
 * Registers the StyleUi services with the container and loads the style-applying module into the
 * same builder. After the build, it publishes a static factory that resolves IStyleUiConverter
 * from the built scope on each call. If that scope is disposed, the factory reports the failure
 * and rethrows.
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.Composition.Infra;
using BB.Features.StyleUi.Common.ErrorReporter;
using BB.Features.StyleUi.Common.Settings;
using BB.Features.StyleUi.Common.Validators;
using BB.Features.StyleUi.Composition;
using BB.Features.StyleUi.StyleApplying.Composition;
using BB.Features.StyleUi.Views;
using Ioc;

namespace BB.Features.StyleUi.Composition
{
	internal class StyleUiModule : ICompositionModule, ICompositionModuleBuildAware
	{
		/// <summary>
		/// Null until OnBuildComlete has run.
		/// </summary>
		public static Func<IStyleUiConverter> StyleUiConverterFactory { get; private set; }

		public void Load(ContainerBuilder container)
		{
			container.Register<IStyleUiConverter, StyleUiConverter>();
			container.Register<IStyleUiViewFactory, StyleUiViewFactory>();
			container.Register<IStyleUiProcessor, StyleUiProcessor>();
			container.Register<IStyleUiPreloader, StyleUiPreloader>();
			container.Register<IStyleUiModelValidator, StyleUiModelValidator>();
			container.Register<IStyleUiErrorHandler, StyleUiErrorHandler>();
			container.Register<IStyleUiRemoteView, StyleUiRemoteView>().ExternallyOwned();
			container.Register<IStyleUiView, StyleUiView>().ExternallyOwned();
			container.Register<IStyleUiPreloadingSettings, StyleUiPreloadingSettings>();
			new StyleUiStyleApplyingModule().Load(container);
		}

		public void OnBuildComlete(IContainer scope)
		{
			// The lambda captures this variable, so the error handler is resolved on first use and
			// reused by later calls.
			ISilentErrorHandler errorHandler = null;
			StyleUiConverterFactory = () =>
			{
				try
				{
					if (errorHandler == null)
					{
						errorHandler = scope.Resolve<ISilentErrorHandler>();
					}
					return scope.Resolve<IStyleUiConverter>();
				}
				catch (ObjectDisposedException e)
				{
					// If the scope is already disposed on the very first call, resolving the error
					// handler itself throws. errorHandler then stays null, and the exception is
					// rethrown without a report.
					errorHandler?.Handle(new ErrorHandling.ErrorReporter.ReportableError(14802, "Cannot resolve StyleUiConverter", e));
					throw;
				}
			};
		}
	}
}
