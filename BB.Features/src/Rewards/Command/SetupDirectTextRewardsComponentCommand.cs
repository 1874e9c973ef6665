using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Utils;
using Core;

namespace BB.Features.Rewards.Command
{
    /// <summary>
    /// This command will display the rewards specified & the given labels.
    /// </summary>
    /// <seealso cref="SetupRewardsComponentCommandBase{TLabel}" />
    /// <seealso cref="ISetupDirectTextRewardsComponentCommand" />
    internal class
        SetupDirectTextRewardsComponentCommand : SetupRewardsComponentCommandBase<IReadOnlyList<string>>,
        ISetupDirectTextRewardsComponentCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetupDirectTextRewardsComponentCommand"/> class.
        /// </summary>
        /// <param name="rewardViewFactory">The reward view factory.</param>
        public SetupDirectTextRewardsComponentCommand(IRewardViewFactory rewardViewFactory) :
            base(rewardViewFactory)
        {
        }

        /// <summary>
        /// Executes the specified command with the given UI component.
        /// The given models should be loaded preliminary to get more performance.
        /// </summary>
        /// <param name="targetComponent">The target component to hold the created there reward views.</param>
        /// <param name="preloadedRewardModels">The rewards models which should be preliminary loaded.</param>
        /// <param name="labels">Collection of label per each reward element.</param>
        /// <exception cref="ArgumentException">Thrown in case of reward models count is not equal to the labels count.</exception>
        public void Execute(IRewardsComponent targetComponent,
            IReadOnlyList<RewardModel> preloadedRewardModels,
            IReadOnlyList<string> labels)
        {
            // Each reward needs exactly one label because labels are looked up by the reward's
            // index; a mismatch is rejected before any view is created.
            if (preloadedRewardModels.Count != labels.Count)
            {
                throw new ArgumentException("Reward models count should be equal to labels count.");
            }

            // The caller is expected to have loaded the models already, so this path does no
            // asynchronous loading of its own.
            ExecuteInternal(targetComponent, preloadedRewardModels, labels);
        }

        /// <summary>
        /// Executes the specified command with the given UI component.
        /// </summary>
        /// <param name="targetComponent">The target component to hold the created reward views.</param>
        /// <param name="rewardModels">The rewards to be shown.</param>
        /// <param name="labels">Collection of labels per each reward element.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task ExecuteAsync(IRewardsComponent targetComponent,
            IReadOnlyList<RewardModel> rewardModels, IReadOnlyList<string> labels,
            CancellationToken cancellationToken)
        {
            // This throws as the method is called rather than through the returned task, because
            // the method is not async.
            if (rewardModels.Count != labels.Count)
            {
                throw new ArgumentException("Reward models count should be equal to labels count.");
            }

            // The labels are passed through as metadata, which later supplies each reward's
            // description by index.
            return ExecuteInternalAsync(targetComponent, rewardModels, labels, cancellationToken);
        }

        /// <summary>
        /// This method could be overridden to wrap created reward view. This method will be called after new
        /// reward view creation.
        /// Wrapped view will be added to the reward view pool of <paramref name="targetComponent"/> and will be returned
        /// to <paramref name="targetComponent"/> that requested the reward view.
        /// </summary>
        /// <param name="rewardView">The new created reward view.</param>
        /// <param name="index">The related index to the new created reward view.</param>
        /// <param name="metadata">Additional info about the reward view if it is required.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Task with result of the <see cref="IContentView"/>.</returns>
        protected override Task<IOperationResult<IContentView>> WrapRewardViewAsync(
            IContentView rewardView, int index,
            IReadOnlyList<string> metadata, CancellationToken cancellationToken)
        {
            // No wrapping is done here; the view comes back unchanged as a successful result.
            return Task.FromResult(new OperationResult<IContentView>(rewardView)).AsInterfaceAsync();
        }

        /// <summary>
        /// This method is responsible for creation of the reward description text.
        /// </summary>
        /// <param name="rewardModel">The related reward model to create text view for it.</param>
        /// <param name="index">The related index to the new created reward view.</param>
        /// <param name="metadata">Additional info about label if it is required.</param>
        /// <exception cref="IndexOutOfRangeException">Thrown for wrong index value.</exception>
        protected override string CreateRewardDescription(RewardModel rewardModel, int index,
            IReadOnlyList<string> metadata)
        {
            // The label at the reward's index is used as given and the model is ignored, which is
            // why the counts must match in Execute.
            return metadata[index];
        }
    }
}
