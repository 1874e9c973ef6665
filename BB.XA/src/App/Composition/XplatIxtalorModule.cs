/*
 * Registers two keyed sets of communication services, one per key. Each set chains a transport
 * factory to a web-socket connector, and the connector to that key's connector observer and HTTP
 * communicator. The communicator in turn takes that key's HTTP communicator observer. Only the
 * observer types differ between the two keys, so errors from each set reach a different pair of
 * observers.
 */
using BB.App.Ixtalor;
using BB.Features.Composition.Infra;
using BB.Features.Ixtalor;
using Ioc;
using IXTALOR.Transports;
using IXTALOR.WebSockets;
using IXTALOR.WebSockets.Connectors.Standard;
using ICompositionModule = BB.Features.Composition.Infra.ICompositionModule;

namespace BB.App.Composition;

/// <summary>
/// Registration of platform dependent types related to Ixtalor
/// </summary>
public class XplatIxtalorModule : ICompositionModule
{
    public void Load(ContainerBuilder container)
    {
        container.Register<IHttpCommunicatorObserver, IxtalorHttpCommunicatorObserver>()
            .Keyed(IxtalorModuleHelper.IxtalorKey);
        container.Register<IWebSocketConnectorObserver, IxtalorWebSocketConnectorObserver>()
            .Keyed(IxtalorModuleHelper.IxtalorKey);

        container.Register<IHttpCommunicatorObserver, IxtalorMessaging.IxtalorMessagingHttpCommunicatorObserver>()
            .Keyed(IxtalorModuleHelper.IxtalorMessagingKey);
        container.Register<IWebSocketConnectorObserver, IxtalorMessaging.IxtalorMessagingWebSocketConnectorObserver>()
            .Keyed(IxtalorModuleHelper.IxtalorMessagingKey);

        // Each call makes the same three registrations for one key, so a set resolves only
        // dependencies registered under its own key.
        CommonLoad(container, IxtalorModuleHelper.IxtalorKey);
        CommonLoad(container, IxtalorModuleHelper.IxtalorMessagingKey);
    }

    public static void CommonLoad(ContainerBuilder container, string key)
    {
        // There is one shared factory per key. Its web-socket connector dependency comes from the
        // registration under the same key.
        container.Register<ITransportFactory, XplatTransportFactory>()
            .SingleInstance()
            .Keyed(key)
            .WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(IWebSocketConnector), key);


        container.Register<IWebSocketConnector, DefaultWebSocketConnector>()
            .SingleInstance()
            .Keyed(key)
            .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IWebSocketConnectorObserver), key)
            .WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(HttpCommunicator), key);


        // Unlike the factory and connector, the communicator is created once per lifetime scope
        // rather than once overall.
        container.Register<HttpCommunicator>()
            .InstancePerLifetimeScope()
            .Keyed(key)
            .WithResolveNamedParameter<IResolveRegistrationInfo>(
                typeof(IHttpCommunicatorObserver), key);

    }
}
