/*
 * Builds a tip view from a tip model asynchronously, taking a cancellation token and returning the
 * view inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using Core;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal interface IChefMainPageTipViewFactory
    {
        Task<IOperationResult<IChefMainPageTipView>> CreateAsync(ChefTipBaseModel tipModel, CancellationToken token);
    }
}
