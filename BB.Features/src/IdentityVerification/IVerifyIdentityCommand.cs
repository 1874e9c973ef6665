/*
 * Runs identity verification asynchronously in a view context, and a token can cancel it.
 */
namespace BB.Features.IdentityVerification
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IVerifyIdentityCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
