/*
 * Builds the view that flies a collection item on the round summary, but only after every injected
 * validator accepts the item's id and validation parameters. TryCreate builds the view on the
 * calling thread. CreateAsync runs the same build through AsyncOps.TryOnBackgroundThread and
 * returns an empty OperationResult when a validator rejects the item or the token was cancelled by
 * the time the build finished. Both use CreateInternal, which creates the item view, loads the
 * fly-reward view from a fixed asset, switches it to its puzzle state for puzzle collections and
 * puts the item into it.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.CollectionItems;
using BB.Features.City.Models;
using BB.Features.Rewards;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    internal class CollectionFlyRewardViewFactory : ICollectionFlyRewardViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;
        private readonly ICollectionItemValidator[] _collectionItemValidators;
        
        public CollectionFlyRewardViewFactory(IUiFactory uiFactory, ICollectionItemViewFactory collectionItemViewFactory,
                                              ICollectionItemValidator[] collectionItemValidators)
        {
            _uiFactory = uiFactory;
            _collectionItemViewFactory = collectionItemViewFactory;
            _collectionItemValidators = collectionItemValidators;
        }

        public bool TryCreate(CollectionFlyRewardParameters parameters, out ICollectionFlyRewardView view)
        {
            // Any stops at the first validator that returns false. With an empty validator array
            // nothing is rejected, so a view is always created.
            if (_collectionItemValidators.Any(v => !v.Validate(parameters.Id, parameters.ValidationParameters)))
            {
                view = null;
                return false;
            }

            view = CreateInternal(parameters);
            return true;
        }

        public async Task<OperationResult<ICollectionFlyRewardView>> CreateAsync(CollectionFlyRewardParameters parameters,
                                                                                 CancellationToken token)
        {
            if (_collectionItemValidators.Any(v => !v.Validate(parameters.Id, parameters.ValidationParameters)))
            {
                // A default-constructed OperationResult is what this method returns for both
                // rejection and late cancellation.
                return new OperationResult<ICollectionFlyRewardView>();
            }
            
            var viweOp = await AsyncOps.TryOnBackgroundThread(() => CreateInternal(parameters), token);
            // If the build completed but cancellation arrived in the meantime, the caller never
            // receives the view, so it is disposed here instead of being handed back.
            if (viweOp.IsCompleted && token.IsCancellationRequested)
            {
                viweOp.Result.Dispose();
                return new OperationResult<ICollectionFlyRewardView>();
            }

            // In every other case the background operation's result is returned exactly as it came
            // back.
            return viweOp;
        }
        
        private ICollectionFlyRewardView CreateInternal(CollectionFlyRewardParameters parameters)
        {
            var itemView = _collectionItemViewFactory.CreateCollectionItemView(parameters.Id);
            var collectionFlyRewardView = _uiFactory.Create<ICollectionFlyRewardView>("builtin/bingo/round_summary/collection_fly_reward.object");
            // Only Puzzle collections change state. Every other collection type keeps the view's
            // default state.
            if (parameters.CollectionType == CollectionType.Puzzle)
            {
                collectionFlyRewardView.ToPuzzleState();
            }
            
            // The item view, the size from the parameters and the frame flag are all applied in
            // this single call, after any state change.
            collectionFlyRewardView.SetItem(itemView, parameters.Size, parameters.HasFrame);
            return collectionFlyRewardView;
        }
    }
}
