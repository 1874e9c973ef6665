/*
 * Declares an asynchronous disconnect from a city, run from a controller with disconnect
 * parameters. Its operation result wraps a process-round response.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Controllers;
using BB.Features.Communication.EndRound.Model;
using Core;

namespace BB.Features.CityDisconnect
{
    public interface ICityDisconnectCommand
    {
        Task<OperationResult<ProcessRoundResponse>>
            ExecuteAsync(ControllerBase controller, DisconnectParameters parameters);
    }
}
