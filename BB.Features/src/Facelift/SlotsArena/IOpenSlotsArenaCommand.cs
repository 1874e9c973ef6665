/*
 * Opens the slots arena for a controller in a view context, with a cancellation token.
 */
namespace BB.Features.Facelift.SlotsArena
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IOpenSlotsArenaCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token);
    }
}
