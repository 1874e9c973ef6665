/*
 * Shows the gift center tutorial in a view context. The OperationResult carries Unit, so only
 * success or failure matters.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using Monosyne;
using BB.Controllers;

namespace BB.Features.GiftCenter.Tutorial.Commands {
    public interface IShowGiftCenterTutorialCommand {
        Task<OperationResult<Unit>> ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
