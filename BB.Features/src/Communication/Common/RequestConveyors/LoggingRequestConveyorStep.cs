/*
 * Request step, usable in both conveyor kinds, that logs each finished API call as an event.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using EventStream;
using BB.Features.Zuul;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public class LoggingRequestConveyorStep : IZuulRequestConveyorStep, IRequestConveyorStep
    {
        private readonly IEventStream _eventStream;

        public LoggingRequestConveyorStep(IEventStream eventStream)
        {
            _eventStream = eventStream;
        }
        
        public async Task<ApiResponse<T>> ProcessAsync<T>(Func<Task<ApiResponse<T>>> func, RequestExecutionParams reqParams)
        {
            var response = await func();

            // The send task is not awaited, so the response is returned without waiting for the
            // event to be delivered.
            _eventStream.SendAsync(ApiRequestLoggingHelper.CreateApiRequestEvent(response));

            return response;
        }
    }
}
