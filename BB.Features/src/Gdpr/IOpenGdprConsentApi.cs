/*
 * Fetches a consent response for an app key, user id and session id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Gdpr {
    public interface IOpenGdprConsentApi {
        Task<ConsentResponse> GetConsentResponseAsync(string appKey, string userId, string sessionId, CancellationToken token);
    }
}
