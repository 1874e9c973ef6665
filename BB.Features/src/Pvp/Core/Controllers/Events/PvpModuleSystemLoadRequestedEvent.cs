/*
 * Async event whose result reports how loading the PvP modules went.
 */
using BB.Controllers;

namespace BB.Features.Pvp.Core.Controllers.Events
{
    internal class PvpModuleSystemLoadRequestedEvent : AsyncEventWithResult<PvpModuleOperationResult>
    {
    }
}
