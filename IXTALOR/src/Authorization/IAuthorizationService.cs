/*
 * Contract for obtaining and renewing a session for an endpoint; both calls return an endpoint
 * carrying the session id, and TransportsSettings exposes transport options from replies.
 */
using System.Threading;
using System.Threading.Tasks;
using IXTALOR.Dto;
using IXTALOR.Nucleus.Endpoint;

namespace IXTALOR.Authorization {
    public interface IAuthorizationService {
        TransportSettings[] TransportsSettings { get; }
        Task<IConnectionEndpoint> Authorize(IConnectionEndpoint endpoint, CancellationToken cancellationToken);
        Task<IConnectionEndpoint> ProlongSession(IConnectionEndpoint endpoint, CancellationToken cancellationToken);
    }
}
