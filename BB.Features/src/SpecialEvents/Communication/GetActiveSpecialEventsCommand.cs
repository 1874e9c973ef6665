/*
 * Fetches the active special events through the communication service and, when a finished reply
 * arrives, turns it into event models with the converter. The models are wrapped in an
 * OperationResult.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SpecialEvents.Infrastructure;
using Core;

namespace BB.Features.SpecialEvents.Communication
{
    internal class GetActiveSpecialEventsCommand : IGetActiveSpecialEventsCommand
    {
        private readonly ISpecialEventsCommunicationService _communicationService;
        private readonly ISpecialEventsConverter _converter;

        public GetActiveSpecialEventsCommand(
            ISpecialEventsCommunicationService communicationService,
            ISpecialEventsConverter converter)
        {
            _communicationService = communicationService;
            _converter = converter;
        }

        public async Task<OperationResult<IReadOnlyList<SpecialEventModelBase>>> ExecuteAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            var response = await _communicationService.GetActiveSpecialEventsAsync(viewContext, token);

            // A reply that completes after the token was cancelled is still dropped. The converter
            // only ever sees a completed response.
            if (!token.IsCancellationRequested && response.IsCompleted)
            {
                return new OperationResult<IReadOnlyList<SpecialEventModelBase>>(_converter.ToModels(response.Result));
            }

            // Cancellation and an incomplete response both end here, with the parameterless
            // result.
            return new OperationResult<IReadOnlyList<SpecialEventModelBase>>();
        }
    }
}
