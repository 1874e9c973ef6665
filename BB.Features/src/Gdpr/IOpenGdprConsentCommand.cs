/*
 * Opens the GDPR consent flow within a view context. It is awaitable and takes a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Gdpr {
    public interface IOpenGdprConsentCommand {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
