/*
 * Tells listeners whether the team page input is currently valid, as a single flag.
 */
using BB.Controllers;

namespace BB.Features.Teams.TeamManagement.Events
{
    internal class TeamPageValidationChangedEvent : IEvent
    {
        public readonly bool IsValid;

        public TeamPageValidationChangedEvent(bool isValid)
        {
            IsValid = isValid;
        }
    }
}
