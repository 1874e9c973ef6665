/*
 * Registers the diagnostics services and builds a keyed chain so that selected consumers use HTTP
 * clients whose handlers can carry the diagnostics wrapper. The chain goes from the proxy handler
 * factory, to an HttpClientFactory bound to it, to a Func<HttpClient> taken from that factory, to
 * an HttpService bound to that Func. The dynamic config loader and the remote resource
 * configuration downloader are given this keyed HttpService, so their traffic is what gets
 * inspected.
 */
using BB.App.AkamaiDiagnostics.Commands;
using BB.App.AkamaiDiagnostics.Common;
using BB.App.AkamaiDiagnostics.HttpClientHandlerCommon;
using BB.App.DynamicConfig;
using BB.Features.Composition.Infra;
using BB.Features.Resources.Remote;
using Core.Http;
using Telrania.Http;
using Ioc;
using System.Net.Http;

namespace BB.App.AkamaiDiagnostics.Composition
{
    internal class AkamaiDiagnosticsModule : ICompositionModule
    {
        /// <summary>
        /// Each key links one registration to the next, so renaming a key without updating the
        /// places that use it breaks the chain.
        /// </summary>
        private const string HttpMessageHandlerFactoryKey = "AkamaiDiagnosticsHttpMessageHandlerFactory";
        private const string HttpClientFactoryKey = "AkamaiDiagnosticsHttpClientFactory";
        private const string FuncHttpClientKey = "AkamaiDiagnosticsFuncHttpClient";
        private const string HttpServiceKey = "AkamaiDiagnosticsHttpService";

        public void Load(ContainerBuilder container)
        {
            // The overridable settings are listed first and the default settings as the fallback.
            container.RegisterWithFallback<IAkamaiDiagnosticsSettings, OverridableAkamaiDiagnosticsSettings, DefaultAkamaiDiagnosticsSettings>();
            container.Register<IAkamaiDiagnosticsProcessor, AkamaiDiagnosticsProcessor>();

            container.Register<AkamaiDiagnosticsHttpMessageDelegatingHandler>();
            container.Register<IHttpMessageHandlerFactory, AkamaiDiagnosticsHttpMessageHandlerProxyFactory>()
                     .Keyed(HttpMessageHandlerFactoryKey);

            container.Register<HttpClientFactory>()
                     .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IHttpMessageHandlerFactory), HttpMessageHandlerFactoryKey)
                     .Keyed(HttpClientFactoryKey);

            // Hands out the keyed factory's Create method as the delegate, so each call of the
            // Func produces a client from that factory.
            container.RegisterDelegate<System.Func<HttpClient>>(c => c.ResolveKeyed<HttpClientFactory>(HttpClientFactoryKey).Create)
                     .Keyed(FuncHttpClientKey);

            container.Register<HttpService>()
                     .AsSelf()
                     .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(System.Func<HttpClient>), FuncHttpClientKey)
                     .Keyed(HttpServiceKey)
                     .ExternallyOwned();

            container.Register<ILogAkamaiServerInfoCommand, LogAkamaiServerInfoCommand>()
                     .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(System.Func<HttpClient>), FuncHttpClientKey);

            container.Register<IDynamicConfigLoader, DynamicConfigLoader>()
                     .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(HttpService), HttpServiceKey);

            // The downloader also receives a separately registered serializer under the key
            // RemoteResourceMapBinarySerializer.
            container.Register<IRemoteResourceConfigurationDownloader, RemoteResourceConfigurationDownloader>()
                     .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(Core.Settings.IObjectSerializer), "RemoteResourceMapBinarySerializer")
                     .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(HttpService), HttpServiceKey);
        }
    }
}
