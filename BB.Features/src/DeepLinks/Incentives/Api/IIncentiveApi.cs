/*
 * Declares an async request for an incentive that takes a hash string and an array of request ids
 * and yields an IncentiveModel.
 */
using System.Threading.Tasks;

using BB.Features.DeepLinks.Incentives.Models;

namespace BB.Features.DeepLinks.Incentives.Api
{
    public interface IIncentiveApi
    {
        Task<IncentiveModel> RequestIncentiveAsync(string incentiveHash, string[] requestIds);
    }
}
