/*
 * Sends a permissions update asynchronously and returns an UpdatePermissionsResponse.
 */
using System.Threading.Tasks;

namespace BB.Features.SocialNetwork.Communication
{
    public interface IUpdatePermissionsApi
    {
        Task<UpdatePermissionsResponse> UpdateAsync();
    }
}
