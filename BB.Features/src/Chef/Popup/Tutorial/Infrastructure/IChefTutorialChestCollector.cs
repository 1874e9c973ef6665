/*
 * Collects a tutorial chest tagged with an impression name and returns an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialChestCollector
    {
        Task<IOperationResult> CollectAsync(string impression, IChefTutorialContext context, CancellationToken token);
    }
}
