/*
 * Checks GDPR consent asynchronously, and the bool arrives inside an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Gdpr {
    public interface IGdprService {
        Task<OperationResult<bool>> CheckConsentAsync(CancellationToken token);
    }
}
