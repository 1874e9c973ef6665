/*
 * Creates collection fly reward views from non-null parameters in one of two ways. TryCreate is
 * synchronous, and its out view may be null. CreateAsync returns a non-null task that wraps the
 * view in an OperationResult and takes a cancellation token.
 */
using JetBrains.Annotations;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Inventory.CollectionItems.Views;
using Core;
using Monosyne;
using Monosyne.Content.Requests.Parameters;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    internal interface ICollectionFlyRewardViewFactory
    {
        bool TryCreate(
            [NotNull] CollectionFlyRewardParameters parameters,
            [CanBeNull] out ICollectionFlyRewardView view);
        
        [NotNull]
        Task<OperationResult<ICollectionFlyRewardView>> CreateAsync(
            [NotNull] CollectionFlyRewardParameters parameters,
            CancellationToken token);
    }
}
