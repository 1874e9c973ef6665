/*
 * GDPR check command in two forms: Execute returns void and ExecuteAsync a task. Both take a view
 * context and a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Gdpr {
    public interface ICheckGdprCommand {
        void Execute(IViewContext viewContext, CancellationToken cancellationToken);
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
