/*
 * Declares async, cancellable building of a puzzle collections table component into three given
 * container placeholders for one city id, wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.RoundResults.View.Components;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.RoundResults
{
    public interface IPuzzleComponentFactory
    {
        Task<OperationResult<ICollectionsTableRoundResultViewComponent>> BuildPuzzleAsync(ContainerNode cardPh, ContainerNode tierPh, ContainerNode counterPh, int cityId, CancellationToken token);
    }
}
