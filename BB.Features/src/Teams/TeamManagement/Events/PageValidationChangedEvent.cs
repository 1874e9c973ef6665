/*
 * Event that carries a single flag telling whether the page's input is currently valid.
 */
using BB.Controllers;

namespace BB.Features.Teams.TeamManagement.Events
{
    internal class PageValidationChangedEvent :  IEvent
    {
        public readonly bool IsValid;

        public PageValidationChangedEvent(bool isValid)
        {
            IsValid = isValid;
        }
    }
}
