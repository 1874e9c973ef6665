/*
 * Wires a second messaging client into the container, alongside the main Ixtalor one. It registers
 * observers, a gateway HTTP client and a matching API, client settings drawn from dynamic config,
 * a keyed connection, and a listener that falls back to a stub when a feature flag is off.
 * MessagingClient and the connection receive the instances keyed under
 * IxtalorModuleHelper.IxtalorMessagingKey through WithResolveNamedParameter, not the unkeyed ones.
 * Registrations scoped to Scopes.Authenticated get one instance per matching lifetime scope.
 * Settings and observers are single instances for the whole container.
 */
using System;
using System.Net.Http;

using Ioc;

using BB.App.Ixtalor;
using BB.Environment;
using BB.Features.FeatureFlags;
using BB.Features.Zuul.Composition;
using BB.IxtalorMessaging;
using IXTALOR;
using IXTALOR.Matching;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Transports;

using DynamicConfig;

using BB.Features.Composition.Infra;

using HttpClientFactory = System.Func<System.Net.Http.HttpClient>;

namespace BB.App.Composition
{
    /// <summary>
    /// Registers the client for the separate messaging game server, keyed "IxtalorMessaging" so its
    /// connection, observers and HTTP client never mix with the main Ixtalor ones.
    /// </summary>
    internal class IxtalorMessagingModule : ICompositionModule
    {
        /// <summary>
        /// nameof turns this into the string "IxtalorMessaging", which keys the gateway HTTP client
        /// factory; it is a separate constant from IxtalorModuleHelper.IxtalorMessagingKey.
        /// </summary>
        private const string IxtalorMessaging = nameof(IxtalorMessaging);
        /// <summary>
        /// Feature flag name that the listener delegate below checks to choose the real listener or
        /// the stub.
        /// </summary>
        private const string IxtalorMessagingEnabled = "messaging_nucleus_service";

        public void Load(ContainerBuilder container)
        {
            // These two observers are reachable only by key, and MessagingClient gets them through
            // its named parameters further down.
            container.Register<IConnectionObserver, BB.Features.IxtalorMessaging.IxtalorMessagingConnectionObserver>()
                .SingleInstance()
                .Keyed(IxtalorModuleHelper.IxtalorMessagingKey);
            container.Register<IDeliveryObserver, BB.Features.IxtalorMessaging.IxtalorMessagingDeliveryObserver>()
                .SingleInstance()
                .Keyed(IxtalorModuleHelper.IxtalorMessagingKey);
            // Unkeyed, so the matching API delegate resolves this observer by plain type.
            container.Register<IMessagingMatchingApiObserver, BB.Features.IxtalorMessaging.IxtalorMessagingMatchingApiObserver>()
                .SingleInstance();
            container.Register<IIxtalorMessagingListenerObserver, BB.Features.IxtalorMessaging.IxtalorMessagingListenerObserver>()
                .SingleInstance();

            // Adds the gateway HTTP client factory under the "IxtalorMessaging" key, which the
            // matching API below resolves by that key.
            container.RegisterGatewayHttpClientComponents(IxtalorMessaging);
            // Built once per authenticated scope, so the matching URL and ticket path are read
            // from dynamic config when that scope first resolves the API.
            container.RegisterDelegate<IMessagingMatchingApi>(
                c =>
                {
                    var config = c.Resolve<IDynamicConfig>();
                    return new MessagingMatchingApi(
                        c.ResolveKeyed<HttpClientFactory>(IxtalorMessaging),
                        c.Resolve<IDtoFormatter>(),
                        c.Resolve<IMessagingMatchingApiObserver>(),
                        config.Get<string>("ixtalor_messaging:matching_url"),
                        config.Get<string>("ixtalor_messaging:match_ticket_path"));
                }).InstancePerMatchingLifetimeScope(Scopes.Authenticated);

            // ExternallyOwned, so the container never disposes the client; whoever resolves it
            // owns its lifetime. The connection factory and both observers come from the keyed
            // registrations, not the default ones.
            container.Register<IMessagingClient<string>, MessagingClient>()
                .ExternallyOwned()
                .WithResolveNamedParameter(
                    typeof(Func<IConnection<Message<string>>>),
                    IxtalorModuleHelper.IxtalorMessagingKey)
                .WithResolveNamedParameter(typeof(IConnectionObserver), IxtalorModuleHelper.IxtalorMessagingKey)
                .WithResolveNamedParameter(typeof(IDeliveryObserver), IxtalorModuleHelper.IxtalorMessagingKey);
            container.RegisterDelegate<MessagingClientSettings>(
                    c =>
                    {
                        var config = c.Resolve<IDynamicConfig>();
                        // Transport and transfer mode are fixed here and cannot be changed through
                        // config.
                        const IXTALOR.Transports.TransportType transportType = IXTALOR.Transports.TransportType.Stompws;
                        const IXTALOR.Transports.TransferMode transferMode = IXTALOR.Transports.TransferMode.Text;
                        // Config stores the delivery strategy as an int, which the helper converts
                        // to the enum.
                        DeliveryStrategyType deliveryStrategy = IxtalorModuleHelper.ConvertToDeliveryStrategy(
                            config.Get<int>("ixtalor:delivery_strategy"));

                        // The settings are a single instance, so config is read once on first
                        // resolve and later config changes do not reach them. Apart from the
                        // reconnect retry delay, every key comes from the shared "ixtalor:"
                        // section; the argument 100 is a fixed value rather than a config entry.
                        return new MessagingClientSettings(
                            transportType,
                            transferMode,
                            new CompressionSettings(config.Get<bool>("ixtalor:compression")),
                            config.GetArrayOf<int>("ixtalor:no_internet_check_delays_ms"),
                            config.Get<int>("ixtalor_messaging:reconnect_retry_delay_ms"),
                            config.Get<bool>("ixtalor:reconnect_retry_only_when_no_internet"),
                            deliveryStrategy,
                            config.Get<bool>("ixtalor:transparent_pause_resume_handling"),
                            config.Get<int>("ixtalor:transparent_pause_resume_timeout_ms"),
                            config.Get<int>("ixtalor:client_heartbeat_interval_ms"),
                            config.Get<int>("ixtalor:server_heartbeat_timeout_ms"),
                            100,
                            config.Get<float>("ixtalor:heartbeat_tolerance"),
                            config.Get<int>("ixtalor:heartbeat_loss_tolerance_count"),
                            c.Resolve<IClientInfoFactory>().CreateClientInfo());
                    })
                .As<MessagingClientSettings>()
                .SingleInstance();
            // The transport factory is taken from its keyed registration too, so this connection
            // stays apart from the main client's.
            container.Register<IConnection<Message<string>>, Connection<Message<string>>>()
                .Keyed(IxtalorModuleHelper.IxtalorMessagingKey)
                .WithResolveNamedParameter(typeof(ITransportFactory), IxtalorModuleHelper.IxtalorMessagingKey);
            container.RegisterController<BB.Features.IxtalorMessaging.IxtalorMessagingController>();
            // The real listener runs on the game thread environment.
            container.Register<IxtalorMessagingListener>()
                .WithThreadEnvironment(Threads.Game)
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
            container.Register<IxtalorMessagingListenerStub>()
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
            // The flag is checked when a scope first resolves the listener, and that choice holds
            // for the scope's lifetime; a flag change applies only to a new authenticated scope.
            container.RegisterDelegate<IIxtalorMessagingListener>(
                c =>
                {
                    if (!c.Resolve<IFeatureFlagsFacade>().IsFeatureEnabled(IxtalorMessagingEnabled)) return c.Resolve<IxtalorMessagingListenerStub>();

                    var messagingListener = c.Resolve<IxtalorMessagingListener>();

                    return messagingListener;
                })
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
            // One historical messages aggregator per authenticated scope.
            container
                .Register<IIxtalorMessagingHistoricalMessagesAggregator, IxtalorMessagingHistoricalMessagesAggregator>()
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
            container.RegisterController<FeaturesHistoricalMessagesController>();
        }
    }
}
