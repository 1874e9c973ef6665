/*
 * Opens PvP from a controller, given the PvP data, the source that opened it, a view context and a
 * cancellation token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Common;

namespace BB.Features.Pvp.Commands
{
    public interface IOpenPvpCommand
    {
        Task ExecuteAsync(ControllerBase controller, PvpData data, PvpOpenSource source, IViewContext viewContext, CancellationToken token);
    }
}
