/*
 * Reports map milestone UI clicks to game instrumentation. Each click sends a custom event named
 * milestone with two parameters: action set to milestone_open and milestone_id set to the clicked
 * id.
 */
using BB.Features.Analytics.GameInstrumentation;
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Analytics
{
    internal class MapMilestoneAnalytics : IMapMilestoneAnalytics
    {
        private const string UiClickEventName = "milestone";
        private const string OpenAction = "milestone_open";
        private const string ActionParameter = "action";
        private const string MilestoneIdParameter = "milestone_id";

        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public MapMilestoneAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }

        public void ReportMilestoneClicked(int milestoneId)
        {
            var parameters = new Dictionary<string, object>
            {
                [ActionParameter] = OpenAction,
                [MilestoneIdParameter] = milestoneId
            };
            SendUiClick(parameters);
        }

        /// <summary>
        /// Single send point for UI click events, so every parameter set goes out under the same
        /// milestone event name.
        /// </summary>
        private void SendUiClick(Dictionary<string, object> parameters)
        {
            _gameInstrumentationFacade.SendCustomEvent(UiClickEventName, parameters);
        }
    }
}
