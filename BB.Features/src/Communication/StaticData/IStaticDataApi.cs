/*
 * Fetches the static data for a version string, wrapped in an ApiResponse.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication.StaticData.Model;

namespace BB.Features.Communication.StaticData
{
    public interface IStaticDataApi
    {
        Task<ApiResponse<StaticDataResponse>> GetAsync(string version);
    }
}
