/*
 * Save-up analytics for the pick-a-pack feature. All behavior comes from SaveUpAnalyticsBase,
 * built here with the "pick_a_pack" key, the instrumentation facade and the game session.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame.Analytics;

namespace BB.Features.PickPack.Communication.Analytics
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PickAPackAnalytics : SaveUpAnalyticsBase
    {
        #region Constructors

        public PickAPackAnalytics(IGameInstrumentationFacade instrumentationFacade, GameSession gameSession) : base("pick_a_pack",
            instrumentationFacade, gameSession
        ) { }

        #endregion
    }
}
