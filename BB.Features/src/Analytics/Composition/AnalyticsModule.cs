/*
 * Registers the analytics services in the container: game instrumentation, AppsFlyer, deep-link
 * tracking, time logging, Facebook and AppSee listeners, and a Firebase stub. It also builds a
 * keyed chain for instrumentation requests. A plain conveyor with no steps is wrapped by a
 * server-request decorator that gets a null signer and a null RUID provider. The two
 * instrumentation APIs then receive that decorated conveyor by key.
 */
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Analytics.DeepLink;
using BB.Features.Analytics.Facebook;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Analytics.GameInstrumentation.Communication;
using BB.Features.Analytics.Time;
using BB.Features.Communication;
using BB.Features.Communication.ClientInitiateInstrumentation;
using BB.Features.Communication.Common;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Communication.FirstViewDisplayedInstrumentation.Api;
using BB.Features.Composition.Infra;
using BB.Features.Map;
using BB.Features.Ruid;
using BB.Features.Utils.ControllerInitializer;
using BB.Features.Analytics.Firebase;
using Ioc;
using Telrania.Firebase.Analytics;
using BB.Features.Analytics.AppSee;

namespace BB.Features.Analytics.Composition
{
    class AnalyticsModule : ICompositionModule
    {
        /// <summary>
        /// These keys let the instrumentation registrations sit beside unkeyed registrations of the
        /// same interfaces. Only a consumer that names a key receives the keyed one.
        /// </summary>
        private const string InternalInstrumentationConveyorKey = "InternalInstrumentationConveyorKey";
        private const string InstrumentationKey = "InstrumentationKey";

        public void Load(ContainerBuilder builder)
        {
            builder.Register<IGameInstrumentationApi, GameInstrumentationApi>();
            // One shared proxy is registered as both the facade and its initializer, so both
            // interfaces resolve to the same object.
            builder.Register<LateInitializeGameInstrumentationFacadeProxy>().As<IGameInstrumentationFacade>().As<IGameInstrumentationProxyInitializer>().SingleInstance();
            builder.Register<IGameInstrumentationEventsRepository, GameInstrumentationEventsRepository>().SingleInstance();
            builder.Register<IPreAuthScopeControllerInitializer, PriorLoginGameInstrumentationEventsSender>();

            builder.Register<AppsFlyerSettings>();
            builder.Register<AppsFlyerEventAggregator>().SingleInstance();
            builder.RegisterController<AppsFlyerConversionInfoSenderController>();

            builder.Register<IDeepLinksTrackingService, DeepLinksTrackingService>().SingleInstance();
            // One instance is created per matching Authenticated lifetime scope, so each
            // authenticated scope gets its own sender and cleaner.
            builder.Register<DeepLinksTrackingSender>().As<IAuthScopeInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<DeepLinksTrackingServiceCleaner>().As<IAuthScopeInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IPostMapLoadCommand, TimeLoggingPostLoginCommand>();

            builder.Register<FacebookActivitiesLogger>().As<IAuthScopeInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Scoped like the other listeners, so it subscribes again in each authenticated scope.
            builder.Register<ActivitesListenerForAppSee>().As<IAuthScopeInitializer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
           builder.Register<AddAppsFlyerControllersPostLoginCommand>().As<Login.IPostLoginCommand>();

            builder.Register<ISigner, NullSigner>().Keyed(InstrumentationKey);
            builder.Register<IRuidProvider, NullRuidProvider>().Keyed(InstrumentationKey);
            // A delegate registration, so the conveyor is built from the container each time it is
            // resolved.
            builder.RegisterDelegate<IRequestConveyor>(CreateInternalInstrumentationConveyor).Keyed(InternalInstrumentationConveyorKey);

            // The decorator's conveyor, signer and RUID provider are resolved by key. This gives
            // it the step-less conveyor, NullSigner and NullRuidProvider. The decorator is then
            // keyed itself so the APIs below can ask for it.
            builder.Register<IRequestConveyor, CreateServerRequestConveyorDecorator>()
                .WithResolveNamedParameter(typeof(IRequestConveyor), InternalInstrumentationConveyorKey)
                .WithResolveNamedParameter(typeof(ISigner), InstrumentationKey)
                .WithResolveNamedParameter(typeof(IRuidProvider), InstrumentationKey)
                .Keyed(InstrumentationKey);
            // Both instrumentation APIs take the decorated instrumentation conveyor instead of an
            // unkeyed IRequestConveyor.
            builder.Register<IClientInitiateInstrumentationApi, ClientInitiateInstrumentationApi>()
                .WithResolveNamedParameter(typeof(IRequestConveyor), InstrumentationKey);
            builder.Register<IFirstViewDisplayedInstrumentationApi, FirstViewDisplayedInstrumentationApi>()
                .WithResolveNamedParameter(typeof(IRequestConveyor), InstrumentationKey);

            // Firebase analytics resolves to a stub here.
            builder.Register<IFirebaseAnalyticsClient, FirebaseAnalyticsClientStub>();
        }

        /// <summary>
        /// Wraps the API request manager in a conveyor whose Steps list is empty.
        /// </summary>
        private static IRequestConveyor CreateInternalInstrumentationConveyor(IContainer container)
        {
            return new RequestConveyor(container.Resolve<IApiRequestManager>())
            {
                Steps = System.Array.Empty<IRequestConveyorStep>()
            };
        }
    }
}
