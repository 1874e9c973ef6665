/*
 * Sends one custom analytics event, "highlight_winning_pattern", through the game instrumentation
 * facade each time a pattern is highlighted. The event carries an action text built from the
 * pattern name and an indication value holding the running highlight count.
 */
using System.Collections.Generic;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common.Communication.Analytics
{
    internal class HighlightWinningPatternAnalytics : IHighlightWinningPatternAnalytics
    {
        private const string EventName = "highlight_winning_pattern";
        
        private const string ActionKey = "action";
        private const string IndicationKey = "indication";

        /// <summary>
        /// The pattern name fills the {0} slot. For example, "Line" gives "Onboarding – Bingo
        /// Pattern Reminder – Line", and a null name leaves the slot empty.
        /// </summary>
        private const string BingoPatternReminderImpression = "Onboarding – Bingo Pattern Reminder – {0}";
        
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;

        public HighlightWinningPatternAnalytics(IGameInstrumentationFacade gameInstrumentationFacade)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
        }
        
        public void SendHighlightWinningPatternImpression(string patternName, int highlightCount)
        {
            var action = string.Format(BingoPatternReminderImpression, patternName);
            _gameInstrumentationFacade.SendCustomEvent(EventName, GetParametersTemplate(action, highlightCount));
        }
        
        /// <summary>
        /// A new dictionary is built per event. The indication holds the count as a boxed int.
        /// </summary>
        private static Dictionary<string, object> GetParametersTemplate(string action, int highlightCount)
        {
            return new Dictionary<string, object>()
            {
                [ActionKey] = action,
                [IndicationKey] = highlightCount
            };
        }
    }
}
