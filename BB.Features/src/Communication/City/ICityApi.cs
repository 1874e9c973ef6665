/*
 * City calls that select a room for a city, given a friend to join, a join source and a source
 * uuid, check for updates and check access. The first two calls wrap their results in
 * UniformResponse.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication.City.Model;

namespace BB.Features.Communication.City
{
    public interface ICityApi
    {
        Task<UniformResponse<SelectRoomResponse>> SelectAsync(int cityId, string joinFriendId, string joinSource, string sourceUuid);
        Task<UniformResponse<CheckUpdateCityResponse>> CheckUpdateAsync(int cityId);
        Task<CheckAccessibilityCityResponse> CheckAccessibilityAsync(int cityId);
    }
}
