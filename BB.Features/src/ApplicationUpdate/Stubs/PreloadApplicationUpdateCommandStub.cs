/*
 * Preload command that completes at once and does nothing, ignoring both the view context and the
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ApplicationUpdate.Commands;

namespace BB.Features.ApplicationUpdate.Stubs
{
    public class PreloadApplicationUpdateCommandStub : IPreloadApplicationUpdateCommand
    {
        public Task ExecuteAsync( IViewContext viewContext, CancellationToken token )
        {
            return Task.CompletedTask;
        }
    }
}
