/*
 * Initializes with the IGameInstrumentationFacade instance to use.
 */
namespace BB.Features.Analytics.GameInstrumentation
{
    public interface IGameInstrumentationProxyInitializer
    {
        void Initialize(IGameInstrumentationFacade instrumentationFacade);
    }
}
