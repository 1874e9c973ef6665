/*
 * Public command for the garden unavailable popup. Unlike the other commands here, its token
 * parameter is named cancellationToken, which matters for callers that use named arguments.
 */
namespace BB.Features.Chef.Popup.Garden.UnavailablePopup
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IShowGardenUnavailablePopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
