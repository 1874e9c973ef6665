using System;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace ApiCommunication.API.Infra.Conveyor
{
    /// <summary>
    /// One step of the request conveyor: wraps the call made by the steps inside it.
    /// </summary>
    public interface IRequestConveyorStep
    {
        Task<ApiResponse<T>> ProcessAsync<T>(Func<Task<ApiResponse<T>>> func, RequestExecutionParams reqParams);
    }
}
