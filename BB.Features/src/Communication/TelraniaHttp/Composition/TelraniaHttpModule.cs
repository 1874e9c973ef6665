/*
 * Composition module that registers the gateway HTTP client components under the TelraniaHttp key.
 * It then binds IDtoFormatter to the Newtonsoft-based TelraniaHttpJsonDtoFormatter. The key
 * constant is public so other code can refer to the same registration.
 */
using BB.Features.Composition.Infra;
using BB.Features.Zuul.Composition;
using Telrania.Serialization;

namespace BB.Features.Communication.TelraniaHttp.Composition
{
    public class TelraniaHttpModule : ICompositionModule
    {
        public const string TelraniaHttpKey = "TelraniaHttp";
        
        public void Load(Ioc.ContainerBuilder container)
        {
            GatewayCompositionUtils.RegisterGatewayHttpClientComponents(container, TelraniaHttpKey);
            Ioc.ContainerBuilderExtensions.Register<IDtoFormatter, TelraniaHttpJsonDtoFormatter>(container);
        }
    }
}
