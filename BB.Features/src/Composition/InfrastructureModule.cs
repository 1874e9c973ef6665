/*
 * Registers the UI, resource, logging, timing and event-bus services with the container builder,
 * and picks a lifetime for each. Shared loaders, caches and the navigation stack are single
 * instances. UI and controller factories are per lifetime scope, and views and contexts are
 * externally owned. Several base services are wrapped in decorators. Keyed registrations give a
 * named consumer its own variant without changing what plain requests receive.
 */
namespace BB.Features.Composition
{
    using ApplicationEventBus;
    using BB.Assets;
    using BB.Assets.Components;
    using BB.Assets.Download;
    using BB.Controllers;
    using BB.Environment;
    using BB.Features.Assets;
    using BB.Features.Composition.Infra;
    using BB.Features.Infra;
    using BB.Features.ThreadingTimer;
    using BB.Layout;
    using BB.Logging;
    using BB.MonosyneExt.Utils;
    using BB.ScreenTracking;
    using BB.UI.ShowingBehavior;
    using BB.Utils;
    using BB.Utils.RevertableCommands;
    using ContentSystem;
    using ContentSystem.Resources;
    using ContentSystem.Scenes;
    using Core.Cache;
    using Core.Utils.TasksGraph;
    using Ioc;
    using Monosyne;

    public class InfrastructureModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.Register<IUiControlSceneMetadataResolver, UiControlSceneMetadataResolver>().InstancePerLifetimeScope();
            container.Register<IUiControlResolver, UiControlResolver>();
            container.Register<ResourceFactory>().SingleInstance();
            container.Register<IMultiPathResolver, MultiPathResolver>().SingleInstance();
            container.Register<SceneFactory, MultiPathSceneFactory>().SingleInstance();
            // UiFactory is registered as the inner implementation, and the two RegisterDecorator
            // calls that follow wrap it for IUiFactory consumers.
            container.RegisterForDecorating<IUiFactory, UiFactory>().InstancePerLifetimeScope();
            // This second, keyed registration of the same resolver is what the error-handling
            // decorator requests by name, so it receives this registration rather than the unkeyed
            // one.
            container.Register<IUiControlSceneMetadataResolver, UiControlSceneMetadataResolver>()
                .InstancePerLifetimeScope()
                .Keyed("UiFactoryErrorHandleDecorator");
            container
                .RegisterDecorator<IUiFactory, UiFactoryErrorHandleDecorator>()
                .WithResolveNamedParameter(typeof(IUiControlSceneMetadataResolver), "UiFactoryErrorHandleDecorator");
            container.RegisterDecorator<IUiFactory, ScreenTrackingUiFactoryDecorator>();
            container.RegisterForDecorating<IAsyncUiFactory, AsyncUiFactory>()
                .WithThreadEnvironment(Threads.Loading)
                .InstancePerLifetimeScope();
            container.RegisterForDecorating<IControllerFactory, ControllerFactory>().InstancePerLifetimeScope();
            container.Register<NavigationStack>().SingleInstance();
            container.Register<WebImageLoader>().SingleInstance();
            container.Register<WebVideoLoader>().SingleInstance();
            container.Register<Core.Settings.IObjectSerializer, Settings.JsonObjectSerializer>();
            container.Register<IViewContext, ViewContext>().ExternallyOwned();
            // The delegate captures the resolver c, so each ViewContext it makes pulls the shared
            // navigation stack, thread guard, event stream and showing-behaviour manager at
            // creation time, while m and t come from the caller.
            container
                .RegisterDelegate(
                    c => new ViewContextFactory((m, t) => new ViewContext(m, c.Resolve<NavigationStack>(), c.Resolve<IThreadGuard>(), c.Resolve<global::EventStream.IEventStream>(), c.Resolve<IShowingBehaviorManager>(), t)))
                .ExternallyOwned();
            container.Register<ContentView>().ExternallyOwned();
            container.Register<UiControl>().ExternallyOwned();
            container.RegisterDelegate(
                r => new CacheManagerV2(r.Resolve<Directories>().Cache.Subdirectory("Images")));

            // Each resolved IApplicationExit is wrapped together with the main-thread environment
            // taken from Game's platform.
            container.RegisterDelegateDecorator<IApplicationExit>((resolver, exit) => new ApplicationExitDecorator(exit, resolver.Resolve<Game>().Platform.MainThreadEnvironment));

            container.RegisterWithFallback<ICardsLogSenderSettings, CardsLogSenderSettings, DefaultCardsLogSenderSettings>();
            container.Register<ToCardsLogSender>();
            // ILogSender is forwarded to the ToCardsLogSender registration instead of naming its
            // own implementation type.
            container.RegisterDelegate<ILogSender>(c => c.Resolve<ToCardsLogSender>());
            container.Register<LogSenderFacade>();
            container.Register<IRevertableCommandManager, RevertableCommandManager>();
            container.Register<IColorConverter, ColorConverter>();
            container.Register<IContentBuilder, ContentBuilder>();
            container.Register<IRemoteResourceLoader, RemoteResourceLoader>().InstancePerLifetimeScope();
            // Because this variant is keyed, plain IRemoteResourceLoader requests still get
            // RemoteResourceLoader, and only consumers asking for this key get the safe one.
            container.Register<IRemoteResourceLoader, SafeRemoteResourceLoader>().Keyed("SafeRemoteResourceLoader");

            container.Register<IDynamicEffectsService, DynamicEffectsService>();
            container.Register<IActionRunner, ActionRunner>();
            container.Register<TasksGraphBuilder>();
            container.Register<ITaskNodeExecutionObserver, StubTaskNodeExecutionObserver>();
            container.Register<IThreadingTimer, ClockThreadingTimer>().ExternallyOwned();
            container.Register<IDelayService, DelayService>();
            container.Register<IApplicationEventBus, ApplicationEventBus>().SingleInstance();
        }
    }
}
