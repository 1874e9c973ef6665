/*
 * Update command that completes immediately without using the view context or the token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ApplicationUpdate.Commands;

namespace BB.Features.ApplicationUpdate.Stubs
{
    public class UpdateApplicationCommandStub : IUpdateApplicationCommand
    {
        public Task ExecuteAsync( IViewContext viewContext, CancellationToken token )
        {
            return Task.CompletedTask;
        }
    }
}
