/*
 * Pings the server and returns the result wrapped in an ApiResponse.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication.Health.Model;

namespace BB.Features.Communication.Health
{
    public interface IHealthApi
    {
        Task<ApiResponse<PingResponse>> PingAsync();
    }
}
