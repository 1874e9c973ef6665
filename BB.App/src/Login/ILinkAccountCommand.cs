/*
 * Links an account from the given link data and reports success as a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
    public interface ILinkAccountCommand
    {
        Task<bool> ExecuteAsync(LinkAccountData linkAccountData, IViewContext viewContext, CancellationToken cancellationToken);
    }
}
