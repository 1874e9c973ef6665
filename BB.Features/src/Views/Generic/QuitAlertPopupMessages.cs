/*
 * Holds two fixed messages about quitting during an active summary or round.
 */
namespace BB.Features.Views.Generic
{
    public class QuitAlertPopupMessages
    {
        public const string LeaveActiveSummary = "Summary will not be displayed if you quit now.";
        public const string LeaveActiveRound = "Are you sure you want to forfeit your cards and quit this game?";
    }
}
