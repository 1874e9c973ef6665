/*
 * Dice version of the save-up analytics; it hands the base class the feature name "dice" and adds
 * no behavior of its own.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame.Analytics;

namespace BB.Features.Dice.Communication.Analytics
{
    internal class DiceAnalytics: SaveUpAnalyticsBase
    {
        public DiceAnalytics(
            IGameInstrumentationFacade instrumentationFacade,
            GameSession gameSession)
            : base("dice", instrumentationFacade, gameSession)
        {
        }
    }
}
