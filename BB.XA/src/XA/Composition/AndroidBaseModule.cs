/*
 * Registers the Android implementations of shared services in the container, backed by the main
 * activity passed in. Most device and network services are single instances. The network and proxy
 * monitors run on the main thread environment, and the network monitor gets the activity's
 * application context as its Context argument. The activity itself is registered under several
 * types and marked externally owned. AppsFlyer is chosen by a dynamic config flag, and several
 * settings types are supplied as decorators over their shared registrations.
 */
using System;
using BB.App;
using BB.App.Apptim;
using BB.App.Composition;
using BB.App.Crashes;
using BB.App.Map;
using BB.Device;
using BB.Environment;
using BB.Features.Analytics.AppSee;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Communication.Authentication;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Logging;
using BB.Features.Network;
using BB.Features.OneReward;
using BB.Features.TextCommunicator;
using BB.Features.Utils;
using BB.Logging;
using BB.XA.AppsFlyer;
using BB.XA.Apptim;
using BB.XA.Map;
using BB.XA.Network;
using BB.XA.Utils;
using Core.App;
using Core.Http;
using Core.Network;
using Core.Storage;
using DynamicConfig;
using Facebook.XA;
using InAppPurchases.Android.Common;
using Ioc;

namespace BB.XA.Composition
{
	public class AndroidBaseModule : ICompositionModule
	{
		private readonly MainActivity _mainActivity;

		public AndroidBaseModule(MainActivity mainActivity)
		{
			_mainActivity = mainActivity;
		}

		public void Load(ContainerBuilder container)
		{
			container.RegisterForDecorating<IClipboard, AndroidClipboard>().SingleInstance();
			container.RegisterForDecorating<IApplicationExit, AndroidApplicationExit>().SingleInstance();
			container
				.Register<AndroidUserAgentProvider>().As<IUserAgentProvider>().As<IUserAgentModificator>()
				.SingleInstance();
			container.Register<IBrowser, AndroidBrowser>();
			// One AppSeeStub is kept per lifetime scope tagged "Authenticated", so each such scope
			// gets its own instance.
			container.Register<IAppSee, AppSeeStub>().InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<ISystemSettings, AndroidSystemSettings>();
			container.Register<IFullScreen, NoFullScreen>();
			container.Register<IScreenInfo, AndroidScreenInfo>().SingleInstance();
			container.Register<INetworkStatusMonitor, NetworkStatusMonitor>()
				.WithResolveNamedParameter(typeof(Android.Content.Context), _mainActivity.ApplicationContext)
				.WithCoreThreadEnvironment(Threads.Main)
				.SingleInstance();
			container.Register<IProxyStatusMonitor, ProxyStatusMonitor>()
				.WithCoreThreadEnvironment(Threads.Main)
				.SingleInstance();
			container.Register<IProxyConfigurator, ProxyConfigurator>()
				.SingleInstance();
			// Resolves IDynamicConfig to pick the implementation: a true "apps_flyer:enabled"
			// value selects AndroidAppsFlyer, and otherwise AppsFlyerStub is used.
			container.RegisterBasedOnCondition<IAppsFlyer, AndroidAppsFlyer, AppsFlyerStub>(
					r =>
					{
						IDynamicConfig dynamicConfig = r.Resolve<IDynamicConfig>();
						bool appsFlyerEnabled = dynamicConfig.Get<bool>("apps_flyer:enabled");

						return appsFlyerEnabled;
					},
					false)
				.SingleInstance();

			// The same activity object is exposed under five service types. Marking each one
			// externally owned leaves the activity's lifetime to Android rather than to the
			// container.
			container.RegisterInstance<Android.App.Activity>(_mainActivity).ExternallyOwned();
			container.RegisterInstance<Android.Content.Context>(_mainActivity).ExternallyOwned();
			container.RegisterInstance<IActivityLifecycle>(_mainActivity).ExternallyOwned();
			container.RegisterInstance<InAppPurchases.Android.Common.IActivity>(_mainActivity).ExternallyOwned();
			container.RegisterInstance<Core.App.IActivity>(_mainActivity).ExternallyOwned();

			container.Register<IDeviceInfoRequestComposer, AndroidDeviceInfoRequestComposer>();
			container.Register<ITlsCertificateManager, TlsCertificateManager>()
				.SingleInstance();

			// Wraps the registered IHttpClientHandlerConfigurator with the certificate-validation
			// decorator.
			container
				.RegisterDecorator<IHttpClientHandlerConfigurator,
					HttpClientHandlerConfiguratorCertificateValidationDecorator>();

			// Extra logs go to an ExtraLogs folder under the Personal special folder. The path is
			// computed once here and handed to ExtraLogging as its string constructor argument.
			string extraLogsPath = System.IO.Path.Combine(
				System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "ExtraLogs");
			container.Register<IExtraLogging, ExtraLogging>()
				.WithParameter(new CustomParameter(typeof(string), _ => extraLogsPath));
			
			container.RegisterForDecorating<ITextCommunicator, AndroidTextCommunicator>();
			container.RegisterForDecorating<ISystemRateUsService, SystemRateUsServiceStub>();
			container.Register<IGuidGenerator, GuidFromUdidGenerator>().SingleInstance();
			container.Register<INetworkConnectionTypeProvider, AndroidNetworkConnectionTypeProvider>().SingleInstance();
			container.Register<IChromeOsDetector, ChromeOsDetector>();
			container.RegisterDecorator<IMapScrollSettings, AndroidMapScrollSettings>();
			container.RegisterDecorator<IMapTabSettings, AndroidMapTabSettings>();
			container.RegisterDecorator<IPopupKeyboardSettings, AndroidPopupKeyboardSettings>();
			container.Register<IApptimLogger, ApptimLogger>()
				.SingleInstance();
		}
	}
}
