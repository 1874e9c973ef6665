/*
 * Runs Apple sign-in once, returning the auth info inside an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.App.Login.Apple
{
    public interface IAppleSignInCommand
    {
        Task<OperationResult<AppleAuthInfo>> ExecuteAsync(CancellationToken token);
    }
}
