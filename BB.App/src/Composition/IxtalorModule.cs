/*
 * Wires the main game server client into the container. Settings are built from dynamic config
 * when first resolved, and matching, authorization with retry, the keyed connection, the STOMP
 * protocol factory and the JSON coders are registered for the client to consume. Keys from
 * IxtalorModuleHelper keep this client's connection, connection observer and delivery observer
 * apart from the messaging client's, and the client picks them through named parameters. Most
 * services live per lifetime scope, while the settings, coders, formatter and client info factory
 * are single instances. The helper also turns the configured delivery strategy integer into an
 * enum, and both modules use it.
 */
using System;
using System.Net.Http;

using Ioc;

using BB.App.Ixtalor;
using BB.Environment;
using BB.Features.Composition.Infra;
using BB.Features.Ixtalor;
using BB.Features.Zuul.Composition;
using BB.Messaging;
using BB.Ixtalor;

using DynamicConfig;

using IXTALOR;
using IXTALOR.Authorization;
using IXTALOR.Matching;
using IXTALOR.Nucleus;
using IXTALOR.Nucleus.Delivery;
using IXTALOR.Protocols;
using IXTALOR.Stomp.Protocols;
using IXTALOR.Transports;

using HttpClientFactory = System.Func<System.Net.Http.HttpClient>;

namespace BB.App.Composition
{
    // The connection carries IXTALOR's Message<>, not BB.Messaging's (imported for the messaging service).
    using IXTALOR;

    /// <summary>
    /// Registers the main game server client: matching, authorization, connection, STOMP protocol,
    /// message coding and the messaging service, all keyed or scoped for "Ixtalor".
    /// </summary>
    internal class IxtalorModule : ICompositionModule
    {
        /// <summary>
        /// Key that the gateway HTTP client factory is registered under, and that the matching API
        /// below uses to resolve it.
        /// </summary>
        private const string Ixtalor = "Ixtalor";

        public void Load(ContainerBuilder container)
        {
            // There is a single factory, so both this module's settings delegate and the messaging
            // module's settings delegate call CreateClientInfo on the same instance.
            container.Register<ClientInfoFactory>()
                .As<IClientInfoFactory>()
                .SingleInstance();
            // Keyed, so only the named parameter on IxtalorClient reaches it; each lifetime scope
            // gets its own observer.
            container.Register<BB.Features.Ixtalor.IxtalorConnectionObserver>()
                .As<IConnectionObserver>()
                .InstancePerLifetimeScope()
                .Keyed(IxtalorModuleHelper.IxtalorKey);
            // Left unkeyed because the MatchingApi delegate below resolves it by plain type.
            container.Register<MatchingApiObserver>()
                .As<IMatchingApiObserver>()
                .InstancePerLifetimeScope();
            // Keyed in the same way as the connection observer, so IxtalorClient receives this
            // delivery observer and not the messaging one.
            container.Register<IxtalorDeliveryObserver>()
                .As<IDeliveryObserver>()
                .InstancePerLifetimeScope()
                .Keyed(IxtalorModuleHelper.IxtalorKey);
            // The type name IxtalorSettins is spelled this way in code; use it as is.
            container.Register<IxtalorSettins>()
                .As<IIxtalorSettins>()
                .SingleInstance();

            // The matching API below resolves the factory registered here, using the same
            // "Ixtalor" key.
            container.RegisterGatewayHttpClientComponents(Ixtalor);

            // The matching URL comes from IIxtalorSettins, while the ticket path is read from
            // dynamic config whenever a scope first builds the API.
            container.RegisterDelegate<IMatchingApi>(
                c => new MatchingApi(
                    c.ResolveKeyed<HttpClientFactory>(Ixtalor),
                    c.Resolve<IDtoFormatter>(),
                    c.Resolve<IMatchingApiObserver>(),
                    c.Resolve<IIxtalorSettins>().MatchingUrl,
                    c.Resolve<IDynamicConfig>().Get<string>("ixtalor:match_ticket_path"))).InstancePerLifetimeScope();
            container.Register<SessionStorage>()
                .As<ISessionStorage>()
                .InstancePerLifetimeScope();

            // Parameters bound to the "Ixtalor" key so this client gets the main connection and
            // observers, not the messaging ones.
            container.Register<IxtalorClient>()
                .As<IIxtalorClient<string>>()
                .InstancePerLifetimeScope()
                .WithResolveNamedParameter(typeof(Func<IConnection<Message<string>>>), IxtalorModuleHelper.IxtalorKey)
                .WithResolveNamedParameter(typeof(IConnectionObserver), IxtalorModuleHelper.IxtalorKey)
                .WithResolveNamedParameter(typeof(IDeliveryObserver), IxtalorModuleHelper.IxtalorKey);
            // As a single instance, the delegate runs once and its config values are fixed from
            // then on; it answers requests for both NucleusClientSettings and
            // IxtalorClientSettings.
            container.RegisterDelegate<IxtalorClientSettings>(
                    c =>
                    {
                        var config = c.Resolve<IDynamicConfig>();
                        const IXTALOR.Transports.TransportType transportType = IXTALOR.Transports.TransportType.Stompws;
                        const IXTALOR.Transports.TransferMode transferMode = IXTALOR.Transports.TransferMode.Text;
                        // A value outside 0 to 2 throws on first resolve, so every consumer of
                        // these settings fails to resolve too.
                        DeliveryStrategyType deliveryStrategy = IxtalorModuleHelper.ConvertToDeliveryStrategy(
                            config.Get<int>("ixtalor:delivery_strategy"));

                        // Unlike the messaging client's settings, this one takes reconnect retry
                        // delays as an array, adds switch delays and fixes the migration mode to
                        // Primary.
                        return new IxtalorClientSettings(
                            transportType,
                            transferMode,
                            new CompressionSettings(config.Get<bool>("ixtalor:compression")),
                            config.GetArrayOf<int>("ixtalor:no_internet_check_delays_ms"),
                            config.GetArrayOf<int>("ixtalor:reconnect_retry_delays_ms"),
                            config.Get<bool>("ixtalor:reconnect_retry_only_when_no_internet"),
                            config.Get<int>("ixtalor:switch_delay_ms"),
                            config.GetArrayOf<int>("ixtalor:switch_retry_delays_ms"),
                            IXTALOR.Migration.MigrationMode.Primary,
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
                .As<NucleusClientSettings>()
                .As<IxtalorClientSettings>()
                .SingleInstance();
            // The plain AuthorizationService is wrapped in a retry decorator that gets the
            // per-attempt timeout and the retry count from config. It resolves the unkeyed
            // HttpClientFactory, not the one keyed "Ixtalor".
            container.RegisterDelegate<IAuthorizationService>(
                c =>
                {
                    var config = c.Resolve<IDynamicConfig>();

                    // The config value is in milliseconds despite the variable name, e.g. 5000
                    // gives a 5-second timeout per attempt.
                    var authTimeManSec = config.Get<int>("ixtalor:auth_timeout_ms");
                    var authRetryCount = config.Get<int>("ixtalor:auth_retries_count");
                    return new RetryAuthorizationServiceDecorator(
                        new AuthorizationService(
                            c.Resolve<HttpClientFactory>(),
                            c.Resolve<IDtoFormatter>()),
                        TimeSpan.FromMilliseconds(authTimeManSec),
                        authRetryCount);
                }).InstancePerLifetimeScope();
            // Registered only under the "Ixtalor" key, and its ITransportFactory parameter is
            // bound to the same key; IxtalorClient reaches it through a keyed Func.
            container.Register<Connection<Message<string>>>()
                .As<IConnection<Message<string>>>()
                .Keyed(IxtalorModuleHelper.IxtalorKey)
                .WithResolveNamedParameter(typeof(ITransportFactory), IxtalorModuleHelper.IxtalorKey);
            container.Register<StompMessageHistory>()
                .InstancePerLifetimeScope();
            // The unkeyed protocol factory that builds STOMP protocols for Message<string> with
            // ConnectionRequest.
            container.Register<StompProtocolFactory>()
                .As<IProtocolFactory<Message<string>, ConnectionRequest>>()
                .InstancePerLifetimeScope();
            // One coder instance serves every scope.
            container.Register<BingoJsonMessageCoder>()
                .As<IMessageCoder<string>>()
                .SingleInstance();
            // This single formatter is shared by the matching API, the authorization service and
            // the messaging module's matching API.
            container.Register<JsonDtoFormatter>()
                .As<IDtoFormatter>()
                .SingleInstance();
            // Keyed by the string "IMessagingService" and built on the game thread;
            // MessagingModule resolves it unkeyed, so it depends on another registration being
            // present too.
            container.Register<IMessagingService, IxtalorMessagingService>()
                .WithThreadEnvironment(Threads.Game)
                .Keyed("IMessagingService")
                .InstancePerLifetimeScope();
            // A stub stands behind this repository, one per matching Authenticated scope.
            container.Register<IAdditionalIxtalorLoginParametersRepository, AdditionalIxtalorLoginParametersRepositoryStub>()
                .InstancePerMatchingLifetimeScope(Scopes.Authenticated);
        }
    }

    /// <summary>
    /// Shared by both modules so the keys and delivery mapping stay the same.
    /// </summary>
    public static class IxtalorModuleHelper
    {
        public static DeliveryStrategyType ConvertToDeliveryStrategy(int deliveryStrategyNum)
        {
            // Maps config ints: 0 gives AtLeastOnce, 1 AtMostOnce, 2 ExactlyOnce; anything else,
            // including negatives, throws.
            switch (deliveryStrategyNum)
            {
                case 0:
                    return DeliveryStrategyType.AtLeastOnce;
                case 1:
                    return DeliveryStrategyType.AtMostOnce;
                case 2:
                    return DeliveryStrategyType.ExactlyOnce;
                default:
                    // The exception message holds the parameter name, not the rejected value.
                    throw new ArgumentException(nameof(deliveryStrategyNum));
            }
        }

        /// <summary>
        /// Must stay distinct from IxtalorMessagingKey, or the two clients would share keyed
        /// connections and observers.
        /// </summary>
        public static readonly string IxtalorKey = "Ixtalor";
        /// <summary>
        /// The messaging module uses this key for its connection, its observers and its transport
        /// factory parameter.
        /// </summary>
        public static readonly string IxtalorMessagingKey = "IxtalorMessaging";
    }
}
