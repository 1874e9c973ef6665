/*
 * Immutable data shown by the switch confirmation popup: the current and new team names, and a
 * privacy flag that picks the popup's private or public variant.
 */
namespace BB.Features.Teams.CommonModules.Switch.Models
{
    internal class SwitchTeamViewModel
    {
        public readonly string CurrentTeamName;
        public readonly string NewTeamName;
        public readonly bool IsPrivate;

        public SwitchTeamViewModel(string currentTeamName, string newTeamName, bool isPrivate)
        {
            CurrentTeamName = currentTeamName;
            NewTeamName = newTeamName;
            IsPrivate = isPrivate;
        }
    }
}
