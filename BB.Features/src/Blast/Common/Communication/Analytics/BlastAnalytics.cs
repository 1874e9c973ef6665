/*
 * Reports three Blast button actions to game instrumentation under the "blast" name that is passed
 * to the base class. Each Report method builds the base parameters from its own action constant
 * and sends them.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.SaveUpGame.Analytics;

namespace BB.Features.Blast.Common.Communication.Analytics
{
    internal class BlastAnalytics : SaveUpAnalyticsBase
    {
        /// <summary>
        /// These strings are the action names that get reported, and editing one renames its event.
        /// </summary>
        private const string BackToBingoAction = "blast_back_to_bingo";
        private const string GetMoreNetsAction = "blast_get_more_nets";
        private const string SkipTutorialAction = "blast_skip_tutorial";

        public BlastAnalytics(IGameInstrumentationFacade gameInstrumentationFacade, GameSession gameSession)
            : base("blast", gameInstrumentationFacade, gameSession)
        {
        }

        public void ReportBackToBingo()
        {
            ReportToGameInstrumentation(CreateBasicParameters(BackToBingoAction));
        }

        public void ReportGetMoreNets()
        {
            ReportToGameInstrumentation(CreateBasicParameters(GetMoreNetsAction));
        }

        public void ReportSkipTutorial()
        {
            ReportToGameInstrumentation(CreateBasicParameters(SkipTutorialAction));
        }
    }
}
