/*
 * Fetches an update access token for a user id and a session id.
 */
using System.Threading.Tasks;

namespace BB.Features.ApplicationUpdate
{
    public interface IApplicationUpdateAccessTokenApi
    {
        Task<string> GetAccessTokenAsync(string userId, string sessionId);
    }
}
