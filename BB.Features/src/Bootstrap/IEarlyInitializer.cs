/*
 * Initializes from an EarlyBootstrapper and creates the IBingoApp.
 */
namespace BB.Features.Bootstrap
{
    public interface IEarlyInitializer
    {
        void Initialize(EarlyBootstrapper earlyBootstrapper);
        IBingoApp CreateApp();
    }
}
