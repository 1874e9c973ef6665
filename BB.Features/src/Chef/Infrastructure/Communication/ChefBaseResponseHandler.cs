/*
 * Turns a server response into an outcome by checking, in a fixed order, whether the operation
 * completed, whether the server reports maintenance, and whether the restaurant status is closed.
 * The two async paths await the response task. On maintenance or closed they raise a bubbling
 * event on the controller before returning an empty or cancelled result. The synchronous path only
 * maps the outcome to a command result and raises no events. The non-generic class fixes the
 * payload type to the status base DTO.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Chef.Popup.Common.Events;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefBaseResponseHandler:ChefBaseResponseHandler<ChefStatusResponseDtoBase>, IChefBaseResponseHandler
    {
    }

    internal class ChefBaseResponseHandler<T> : IChefBaseResponseHandler<T> where T : ChefStatusResponseDtoBase
    {
        public async Task<OperationResult<T2>> HandleResponseAsync<T2>(ControllerBase controller,
            Task<OperationResult<T2>> responseTask) where T2 : T
        {
            OperationResult<T2> operation = await responseTask;
            // If the controller's stop token is cancelled, the response is treated as not
            // completed even when the server replied, so no event is dispatched.
            if (operation.IsCompleted && !controller.StopToken.IsCancellationRequested)
            {
                T2 response = operation.Result;
                // Maintenance is checked before closed, so a response carrying both flags raises
                // only the maintenance event.
                if (response.is_maintenance)
                {
                    controller.DispatchBubblingEvent(ChefUnderMaintenanceEvent.Default);
                    return new OperationResult<T2>();
                }

                if (response.status == ChefStatus.Closed)
                {
                    controller.DispatchBubblingEvent(ChefIsClosedEvent.Default);
                    return new OperationResult<T2>();
                }
                
                return new OperationResult<T2>(response);
            }

            return new OperationResult<T2>();
        }

        public async Task<IOperationResult> HandleAsOperationAsync<T2>(ControllerBase controller, Task<OperationResult<T2>> responseTask) where T2 : T
        {
            OperationResult<T2> operation = await responseTask;
            if (operation.IsCompleted && !controller.StopToken.IsCancellationRequested)
            {
                T2 response = operation.Result;
                // These are the same checks as in HandleResponseAsync, but the caller gets only a
                // Completed or Cancelled status and no payload.
                if (response.is_maintenance)
                {
                    controller.DispatchBubblingEvent(ChefUnderMaintenanceEvent.Default);
                    return OperationResult.Cancelled;
                }

                if (response.status == ChefStatus.Closed)
                {
                    controller.DispatchBubblingEvent(ChefIsClosedEvent.Default);
                    return OperationResult.Cancelled;
                }

                return OperationResult.Completed;
            }

            return OperationResult.Cancelled;
        }

        public virtual ChefApiCommandResult HandleAsCommandResult(OperationResult<T> operation)
        {
            // Both not-completed and cancelled operations map to Failed; unlike the async methods,
            // this path does not consult any controller stop token.
            if (!operation.IsCompleted || operation.IsCancelled)
                return ChefApiCommandResult.Failed;

            T response = operation.Result;
            if (response.is_maintenance)
                return ChefApiCommandResult.Maintenance;

            if (response.status == ChefStatus.Closed)
                return ChefApiCommandResult.Closed;

            return ChefApiCommandResult.Succeed;
        }
    }
}
