/*
 * Fills a rewards component by handing reward models to the shared base pipeline, with a TextModes
 * value as the per-call metadata. The factory's views are passed through without wrapping, and
 * each description comes from the description text creator in the chosen text mode.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Utils;
using Core;

namespace BB.Features.Rewards.Command
{
    internal class SetupRewardsComponentCommand : SetupRewardsComponentCommandBase<TextModes>,
        ISetupRewardsComponentCommand
    {
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public SetupRewardsComponentCommand(IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
            : base(rewardViewFactory)
        {
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        /// <summary>
        /// This overload is for callers without a text mode; it runs the same pipeline with
        /// TextModes.Normal.
        /// </summary>
        public Task ExecuteAsync(IRewardsComponent targetComponent, System.Collections.Generic.IReadOnlyList<RewardModel> rewardModels,
            System.Threading.CancellationToken cancellationToken)
        {
            return ExecuteInternalAsync(targetComponent, rewardModels, TextModes.Normal, cancellationToken);
        }

        public Task ExecuteAsync(IRewardsComponent targetComponent, System.Collections.Generic.IReadOnlyList<RewardModel> rewardModels, TextModes textMode,
            System.Threading.CancellationToken cancellationToken)
        {
            return ExecuteInternalAsync(targetComponent, rewardModels, textMode, cancellationToken);
        }

        /// <summary>
        /// No wrapping is added: the factory's view is returned as-is in an already completed task.
        /// The index and the cancellation token are ignored.
        /// </summary>
        protected override Task<IOperationResult<IContentView>> WrapRewardViewAsync(IContentView rewardView, int index,
            TextModes metadata, System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(new OperationResult<IContentView>(rewardView)).AsInterfaceAsync();
        }

        /// <summary>
        /// The index is ignored, so only the model and the text mode shape the text.
        /// </summary>
        protected override string CreateRewardDescription(RewardModel rewardModel, int index, TextModes textModes)
        {
            return _rewardDescriptionTextCreator.CreateSimple(rewardModel, textModes);
        }
    }
}
