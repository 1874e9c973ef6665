/*
 * Server calls for a meta challenge, each keyed by an int id, to fetch its data, spend, or close
 * it.
 */
using System.Threading.Tasks;
using BB.Features.MetaChallenge.Common.Communication.Model;

namespace BB.Features.MetaChallenge.Common.Communication
{
    public interface IMetaChallengeApi
    {
        Task<GetMetaChallengeResponse> GetDataAsync(int id);
        
        Task<SpendResponse> SpendAsync(int id);
        
        Task<CloseMetaChallengeResponse> CloseAsync(int id);
    }
}
