/*
 * Craft's UI analytics. All event logic comes from SaveUpUiAnalyticsBase, which receives the
 * instrumentation facade and game session, and this class only supplies "Craft" as the game name.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame.Analytics;

namespace BB.Features.Craft.Common.Analytics
{
    internal class CraftAnalytics : SaveUpUiAnalyticsBase, ICraftAnalytics
    {
        public CraftAnalytics(
            IGameInstrumentationFacade gameInstrumentationFacade,
            GameSession gameSession)
            : base(gameInstrumentationFacade, gameSession)
        {
        }

        protected override string GameName => "Craft";
    }
}
