/*
 * Settable holder for the clans gradual-unlock model; the property stays null until it is
 * assigned.
 */
using BB.Features.Teams.Common.Models;

namespace BB.Features.GradualUnlock.Models
{
    public class GradualUnlockModel
    {
        public ClansGradualUnlockModel ClansGradualUnlock { get; set; }
    }
}
