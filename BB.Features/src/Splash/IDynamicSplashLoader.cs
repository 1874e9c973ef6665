/*
 * Starts loading the dynamic splash; it returns void and takes only a cancellation token.
 */
using System.Threading;

namespace BB.Features.Splash
{
    public interface IDynamicSplashLoader
    {
        void LoadDynamicSplash(CancellationToken token);
    }
}
