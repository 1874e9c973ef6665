/*
 * Registers the Google Play build's platform services in the IoC container. The Android Context
 * given to the constructor is kept and used only to build the two browser services, which are
 * registered as ready-made instances. The other services are registered by type, so the container
 * constructs them. Most are marked single-instance, but the local notifications scheduler is not.
 */
using Android.Content;
using BB.App.Android.Notifications;
using BB.App.GooglePlay.Notifications;
using BB.App.GooglePlay.UserService;
using BB.Device;
using BB.Environment;
using BB.Features.Composition.Infra;
using BB.Features.UserService;
using BB.XA;
using Browser.Ng;
using Browser.Ng.Android;
using Browser.Ng.Dialogs;
using Ioc;

namespace BB.App.GooglePlay.Composition
{
    class GooglePlayModule : ICompositionModule
    {
        private readonly Context _context;

        public GooglePlayModule(Context context)
        {
            _context = context;
        }

        public void Load(ContainerBuilder container)
        {
            // One registration is exposed under three service types. With single-instance
            // lifetime, IDeviceInfo, GooglePlayDeviceInfo and AndroidDeviceInfo all resolve to
            // this one object.
            container.Register<GooglePlayDeviceInfo>()
                .As<IDeviceInfo>()
                .As<GooglePlayDeviceInfo>()
                .As<AndroidDeviceInfo>()
                .SingleInstance();

            container.Register<GoogleApplicationMarketplace>()
                .As<IApplicationMarketplace>()
                .SingleInstance();

            container.RegisterForDecorating<IPushNotificationsTokenProvider, AndroidPushNotificationsTokenProvider>()
                .SingleInstance();

            // The scheduler's type argument names GooglePlayReminderService as its reminder worker
            // type. There is no SingleInstance call, unlike the token provider above.
            container.RegisterForDecorating<ILocalNotificationsScheduler, AndroidLocalNotificationsScheduler<GooglePlayReminderService>>();

            // These two are built here with the module's Context rather than by the container, so
            // one instance is shared for the container's lifetime.
            container.RegisterInstance<IBrowserPlatformServices>(new AndroidBrowserPlatformService(_context));
            container.RegisterInstance<IExternalBrowser>(new AndroidExternalBrowser(_context, "No browser found on your device. Please install a browser and try again"));
            
            container.Register<IClientInfo, GooglePlayClientInfo>()
                .SingleInstance();
            
        }
    }
}
