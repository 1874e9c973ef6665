/*
 * Contract for asynchronously opening the About popup in a given view context, cancellable through
 * a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.About.Commands
{
    public interface IOpenAboutPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
