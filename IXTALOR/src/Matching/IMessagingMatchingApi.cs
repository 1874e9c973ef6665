/*
 * Contract for asking a matching service which node, destination and token to connect with.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.Matching
{
    public interface IMessagingMatchingApi
    {
        Task<MessagingMatchResponse> Match(Dictionary<string, string> parameters, CancellationToken cancellationToken);
    }
}
