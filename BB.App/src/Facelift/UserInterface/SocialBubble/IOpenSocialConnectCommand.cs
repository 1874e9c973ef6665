/*
 * Declares one cancellable ExecuteAsync taking a ControllerBase and IViewContext and returning an
 * IOperationResult without a payload.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.App.Facelift.UserInterface.SocialBubble
{
    public interface IOpenSocialConnectCommand
    {
        Task<IOperationResult> ExecuteAsync(
            ControllerBase             controller,
            IViewContext               viewContext,
            CancellationToken          token);
    }
}
