/*
 * Opens the first active special event that a registered handler can open. It fetches the active
 * events, takes the first one, picks the first handler whose CanOpen accepts it, and awaits that
 * handler's OpenAsync. An empty OperationResult means nothing was opened, whether because of
 * cancellation, a failed fetch, no events or no matching handler.
 */
using BB.Controllers;
using BB.Features.SpecialEvents.Communication;
using BB.Features.SpecialEvents.Handlers;
using Core;
using Monosyne;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SpecialEvents.Common
{
    internal class OpenAvailableSpecialEventCommand : IOpenAvailableSpecialEventCommand
    {
        private readonly IGetActiveSpecialEventsCommand _getActiveSpecialEventsCommand;
        private readonly ISpecialEventHandler[] _specialEventHandlers;

        public OpenAvailableSpecialEventCommand(
            IGetActiveSpecialEventsCommand getActiveSpecialEventsCommand,
            ISpecialEventHandler[] specialEventHandlers)
        {
            _getActiveSpecialEventsCommand = getActiveSpecialEventsCommand;
            _specialEventHandlers = specialEventHandlers;
        }

        public async Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            var result = await _getActiveSpecialEventsCommand.ExecuteAsync(viewContext, token);

            if (token.IsCancellationRequested || !result.IsCompleted)
            {
                return new OperationResult<Unit>();
            }

            // Only the first event is considered; if no handler accepts it, the later events are
            // not tried.
            var specialEvent = result.Result.FirstOrDefault();

            if (specialEvent == null)
            {
                return new OperationResult<Unit>();
            }

            var handler = _specialEventHandlers.FirstOrDefault(h => h.CanOpen(specialEvent));

            if (handler == null)
            {
                return new OperationResult<Unit>();
            }

            await handler.OpenAsync(controller, viewContext, specialEvent, token);

            // Cancellation during opening still gives an empty result, even though the handler has
            // already run.
            return token.IsCancellationRequested
                ? new OperationResult<Unit>()
                : new OperationResult<Unit>(Unit.Nothing);
        }
    }
}
