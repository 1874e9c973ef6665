/*
 * Registers the Google Play Appboy settings and service as container singletons, plus
 * AppboyInitializer as a platform service initializer without single-instance scope.
 */
using BB.Environment;
using BB.Features.Appboy;
using BB.Features.Composition.Infra;
using BB.XA.Appboy;
using Ioc;

namespace BB.App.Android.Appboy
{
    public class AndroidAppboyModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<GooglePlayAppboySettings>().As<IAppboyConfig>().SingleInstance();
            builder.Register<XAAppboyService>().As<IAppboyService>().SingleInstance();
            builder.Register<IPlatformServiceInitializer, AppboyInitializer>();
        }
    }
}
