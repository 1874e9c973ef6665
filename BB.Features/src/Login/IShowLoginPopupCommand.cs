/*
 * Command that shows a login popup for an OAuth type and login source within a view context,
 * cancellably, and returns an IOperationResult.
 */
namespace BB.Features.Login
{
    using BB.Controllers;
    using BB.Features.Communication;
    using BB.Features.Communication.Authentication;
    using Core;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IShowLoginPopupCommand
    {
        Task<IOperationResult> ExecuteAsync(OAuthType oAuthType, LoginSource loginSource, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
