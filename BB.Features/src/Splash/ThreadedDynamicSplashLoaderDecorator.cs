/*
 * Wraps a splash loader so that each LoadDynamicSplash call is sent through the given thread
 * environment instead of running on the caller's thread.
 */
using System.Threading;
using Monosyne.Threading;

namespace BB.Features.Splash
{
    public class ThreadedDynamicSplashLoaderDecorator : IDynamicSplashLoader
    {
        private readonly IDynamicSplashLoader _decoratedSplashLoader;
        private readonly IThreadEnvironment _threadEnvironment;

        public ThreadedDynamicSplashLoaderDecorator(
            IDynamicSplashLoader decoratedSplashLoader,
            IThreadEnvironment threadEnvironment)
        {
            _decoratedSplashLoader = decoratedSplashLoader;
            _threadEnvironment = threadEnvironment;
        }

        public void LoadDynamicSplash(CancellationToken token)
        {
            // MarshalAsync's result is not awaited, so this returns at once; the token still
            // reaches the inner loader.
            _threadEnvironment.MarshalAsync(() => _decoratedSplashLoader.LoadDynamicSplash(token));
        }
    }
}
