/*
 * Registers the Facebook SDK wrappers for Android. IFacebook is built around AndroidFacebook and
 * decorated in registration order by FacebookFacade and then by FacebookActiveObjectDecorator,
 * which is bound to the platform's main-thread task scheduler. The settings come from dynamic
 * config when they are resolved, and building them also initialises the SDK with the application
 * context kept by the constructor.
 */
using System;
using BB.Features.Analytics;
using BB.Features.Composition.Infra;
using BB.SocialNetwork;
using DynamicConfig;
using Facebook.Common;
using Facebook.XA;
using Ioc;
using Monosyne.Platform;

namespace BB.XA.Composition
{
	public class AndroidFacebookModule : ICompositionModule
	{
		private readonly Android.Content.Context _applicationContext;
		

		public AndroidFacebookModule(Android.Content.Context applicationContext)
		{
			_applicationContext = applicationContext;
		}

		public void Load(ContainerBuilder container)
		{
			RegisterReleaseFacebook(container);

			// Registered as a single instance, so the config is read and
			// AndroidFacebook.Initialize runs once. The same object is exposed as both
			// FacebookSettings and AndroidFacebookSettings.
			container.RegisterDelegate<AndroidFacebookSettings>(resolver =>
			{
				IDynamicConfig dynamicConfig = resolver.Resolve<IDynamicConfig>();

				// The positional TimeSpan argument is fixed at 30 seconds. The ids, API version,
				// friends limit and client token come from dynamic config keys.
				var settings = new AndroidFacebookSettings(appId: dynamicConfig.Get<string>("stage_data:facebook_appId"),
					appNamespace: dynamicConfig.Get<string>("stage_data:facebook_namespace"),
					apiVersion: dynamicConfig.Get<string>("facebook:api_version"), TimeSpan.FromSeconds(30),
					friendsLimit: dynamicConfig.Get<int>("facebook:friends_limit"),
					dataProcessingOptions: DataProcessingOptions.LimitedWithGeolocation,
					clientToken: dynamicConfig.Get<string>("stage_data:facebook_client_token"),
					postDialogBehavior: Facebook.XA.Enumerations.ShareDialogMode.Native,
					postOgDialogBehavior: Facebook.XA.Enumerations.ShareDialogMode.Native,
					loginBehavior: Facebook.XA.Enumerations.AndroidLoginBehavior.NATIVE_WITH_FALLBACK);
				// The SDK starts with the application id before AndroidFacebook, which takes these settings, is built.
				AndroidFacebook.Initialize(_applicationContext, settings.AppId);
				return settings;
			}).As<FacebookSettings>().As<AndroidFacebookSettings>().SingleInstance();
			container.RegisterInstance(new OpenGraphSettings(string.Empty));

			container.Register<IFacebookApi, AndroidFacebookApi>();
			container.Register<IAppEvents, AndroidAppEvents>();
		}

		private static void RegisterReleaseFacebook(ContainerBuilder container)
		{
			container.RegisterForDecorating<IFacebook, AndroidFacebook>().SingleInstance();
			container.RegisterDecorator<IFacebook, FacebookFacade>();
			container.RegisterDelegateDecorator<IFacebook>((r, instance) =>
				new FacebookActiveObjectDecorator(instance, r.Resolve<IPlatform>().MainThreadEnvironment
					.TaskScheduler));
		}
	}
}
