/*
 * Builds a view and a description for every reward model, then hands the whole set to a rewards
 * component in one call. The async path creates each view through the factory, lets the subclass
 * wrap it, and then asks the subclass for the description. The sync path uses preloaded views and
 * skips wrapping. If a creation is cancelled, the component is not given any views. The generic
 * metadata passes unchanged from the caller to both subclass hooks, together with the reward's
 * position in the list.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Rewards.Command
{
    public abstract class SetupRewardsComponentCommandBase<TMetadata>
    {
        private readonly IRewardViewFactory _rewardViewFactory;

        protected SetupRewardsComponentCommandBase(IRewardViewFactory rewardViewFactory)
        {
            _rewardViewFactory = rewardViewFactory;
        }

        protected async Task ExecuteInternalAsync(IRewardsComponent targetComponent,
            System.Collections.Generic.IReadOnlyList<RewardModel> rewardModels, TMetadata metadata,
            System.Threading.CancellationToken cancellationToken)
        {
            // Each entry is a deferred delegate, not a started task, so TransactionsFacade decides
            // when each reward's creation runs. The index i is the reward's position in the list,
            // so the third model gets index 2.
            Func<Task<OperationResult<RewardViewDescriptionHolder>>>[] rewardsWithDescriptions = rewardModels
                    .Select((r, i) => new Func<Task<OperationResult<RewardViewDescriptionHolder>>>(() =>
                        CreateRewardViewDescriptionAsync(r, i, metadata, cancellationToken)))
                    .ToArray(rewardModels.Count);

            OperationResult<RewardViewDescriptionHolder[]> holders =
                await TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, rewardsWithDescriptions);

            // On cancellation the component keeps whatever views it had before, and no partial set
            // is applied.
            if (holders.IsCancelled)
            {
                return;
            }

            targetComponent.SetViewsWithDescriptions(holders.Result);
        }

        protected void ExecuteInternal(IRewardsComponent targetComponent,
            System.Collections.Generic.IReadOnlyList<RewardModel> preloadedRewardModels, TMetadata metadata)
        {
            OperationResult<RewardViewDescriptionHolder>[] rewardsWithDescriptions = preloadedRewardModels
                .SelectArray((r, i) => CreateRewardViewDescription(r, i, metadata));

            // One cancelled reward aborts the whole batch. Every result gets DisposeIfCompleted,
            // so views already built for the other rewards are released rather than left behind.
            if (rewardsWithDescriptions.Any(x => x.IsCancelled))
            {
                rewardsWithDescriptions.ForEach(h => h.DisposeIfCompleted());
                return;
            }

            RewardViewDescriptionHolder[] holders =
                rewardsWithDescriptions.SelectArray(o => o.Result);
            targetComponent.SetViewsWithDescriptions(holders);
        }

        private async Task<OperationResult<RewardViewDescriptionHolder>> CreateRewardViewDescriptionAsync(RewardModel rewardModel, int index,
            TMetadata metadata, CancellationToken cancellationToken)
        {
            OperationResult<IContentView> createRewardViewOperation =
                await _rewardViewFactory.CreateAsync(rewardModel, cancellationToken);

            if (createRewardViewOperation.IsCancelled)
            {
                return new OperationResult<RewardViewDescriptionHolder>();
            }

            IContentView rewardView = createRewardViewOperation.Result;
            IOperationResult<IContentView> wrapRewardViewOperation =
                await WrapRewardViewAsync(rewardView, index, metadata, cancellationToken);

            // The factory's view already exists at this point. Disposing it here stops a cancelled
            // wrap from leaving that view alive with no owner.
            if (wrapRewardViewOperation.IsCancelled)
            {
                rewardView.Dispose();
                return new OperationResult<RewardViewDescriptionHolder>();
            }

            IContentView wrappedView = wrapRewardViewOperation.Result;
            // The description is built only after both view steps have succeeded, so it is never
            // computed for a cancelled reward.
            string description = CreateRewardDescription(rewardModel, index, metadata);

            return new OperationResult<RewardViewDescriptionHolder>(
                new RewardViewDescriptionHolder(wrappedView, description));
        }

        private OperationResult<RewardViewDescriptionHolder> CreateRewardViewDescription(RewardModel rewardModel,
            int index,
            TMetadata metadata)
        {
            OperationResult<IContentView> createRewardViewOperation = _rewardViewFactory.CreatePreloadedView(rewardModel);

            if (createRewardViewOperation.IsCancelled)
            {
                createRewardViewOperation.DisposeIfCompleted();
                return new OperationResult<RewardViewDescriptionHolder>();
            }
            string description = CreateRewardDescription(rewardModel, index, metadata);

            return new OperationResult<RewardViewDescriptionHolder>(
                new RewardViewDescriptionHolder(createRewardViewOperation.Result, description));
        }

        /// <summary>
        /// This subclass hook may replace the factory's view with a wrapper. The async path
        /// disposes the original view if the hook reports cancellation.
        /// </summary>
        protected abstract Task<IOperationResult<IContentView>> WrapRewardViewAsync(IContentView rewardView, int index,
            TMetadata metadata, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Both paths call this with the same index and metadata that the view steps received.
        /// </summary>
        protected abstract string CreateRewardDescription(RewardModel rewardModel, int index, TMetadata metadata);
    }
}
