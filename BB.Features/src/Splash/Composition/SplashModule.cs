/*
 * Wires the splash loader. The loader is given the cache's SplashScreen subdirectory through a
 * keyed registration, and the loader is wrapped in a decorator that runs it on the loading thread
 * environment.
 */
using BB.Assets;
using BB.Features.Composition.Infra;
using BB.Features.Splash.Views;
using Core.Storage;
using Ioc;

namespace BB.Features.Splash.Composition
{
    using BB.Features.Splash;

    public class SplashModule : ICompositionModule
    {
        private const string SplashScreen = "SplashScreen";

        public void Load(ContainerBuilder builder)
        {
            // The directory is registered under the key SplashScreen, and the parameter below
            // resolves that same key, so both must use the same constant.
            builder
                .RegisterDelegate(c => c.Resolve<Directories>().Cache.Subdirectory(SplashScreen))
                .Keyed(SplashScreen);

            builder
                .RegisterForDecorating<IDynamicSplashLoader, DynamicSplashLoader>()
                .WithParameter(new ResolvedParameter(typeof(IDirectory), SplashScreen))
            ;
            
            // The decorator sends LoadDynamicSplash calls to the Loading thread environment.
            builder
                .RegisterDecorator<IDynamicSplashLoader, ThreadedDynamicSplashLoaderDecorator>()
                .WithThreadEnvironment(BB.Environment.Threads.Loading);
        }
    }
}
