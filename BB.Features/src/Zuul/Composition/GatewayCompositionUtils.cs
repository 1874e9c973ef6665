/*
 * Registers, under one key, the chain that produces HttpClient instances for the gateway. The
 * chain is a handler factory decorator, an HttpClientFactory that gets that handler factory by the
 * same key, and a Func<HttpClient> bound to the factory's Create.
 */
using System;
using System.Net.Http;
using BB.Features.Composition.Infra;
using Core.Http;
using Ioc;

namespace BB.Features.Zuul.Composition
{
    public static class GatewayCompositionUtils
    {
        public static void RegisterGatewayHttpClientComponents(this ContainerBuilder container, string key)
        {
            container
                .Register<IHttpMessageHandlerFactory, Communication.Gateway.GatewayHttpMessageHandlerFactoryDecorator>()
                .Keyed(key);

            // The factory's IHttpMessageHandlerFactory parameter is resolved by key, so it
            // receives the gateway decorator registered just above.
            container
                .Register<HttpClientFactory>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IHttpMessageHandlerFactory), key)
                .Keyed(key);

            // The delegate is bound to Create on the keyed factory resolved at that moment. Each
            // call of the delegate then builds a client through it.
            container
                .RegisterDelegate(c => (Func<HttpClient>)c.ResolveKeyed<HttpClientFactory>(key).Create)
                .Keyed(key);
        }
    }
}
