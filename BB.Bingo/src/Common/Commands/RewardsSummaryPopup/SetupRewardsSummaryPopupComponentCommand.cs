/*
 * Sets up the rewards component in a summary popup by routing both public overloads into the base
 * command's ExecuteInternalAsync with a text mode. It overrides the two hooks the base class uses:
 * view wrapping and description text.
 */
using BB.Assets;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Views.Components;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.Common.Commands.RewardsSummaryPopup
{
    /// <summary>
    /// Fills a summary popup's rewards component; views are used unwrapped.
    /// </summary>
    internal class SetupRewardsSummaryPopupComponentCommand :
        SetupRewardsComponentCommandBase<TextModes>, ISetupRewardsSummaryPopupComponentCommand
    {
        /// <summary>
        /// Supplies the count text that follows " x " in each description.
        /// </summary>
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public SetupRewardsSummaryPopupComponentCommand(IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator) : base(rewardViewFactory)
        {
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }
        
        /// <summary>
        /// Defaults to combined description text.
        /// </summary>
        public Task ExecuteAsync(
            IRewardsComponent targetComponent, 
            IReadOnlyList<RewardModel> rewardModels,
            CancellationToken cancellationToken) =>
            ExecuteInternalAsync(targetComponent, rewardModels, TextModes.Combine, cancellationToken);

        /// <summary>
        /// Follows the same path as the overload above, but the caller chooses the text mode
        /// instead of Combine.
        /// </summary>
        public Task ExecuteAsync(
            IRewardsComponent targetComponent, 
            IReadOnlyList<RewardModel> rewardModels,
            TextModes textMode,
            CancellationToken cancellationToken) =>
            ExecuteInternalAsync(targetComponent, rewardModels, textMode, cancellationToken);

        /// <summary>
        /// Never fails and never awaits: the view goes back unchanged in an already completed task,
        /// and index, metadata and the token are ignored.
        /// </summary>
        protected override Task<IOperationResult<IContentView>> WrapRewardViewAsync(
            IContentView rewardView,
            int index,
            TextModes metadata,
            CancellationToken cancellationToken) => 
                Task.FromResult(new OperationResult<IContentView>(rewardView)).AsInterfaceAsync();

        /// <summary>
        /// Coupons and Pantry Pass rewards get no quantity suffix; others read like " x 5".
        /// </summary>
        protected override string CreateRewardDescription(
            RewardModel rewardModel, int index, TextModes metadata)
        {
            // IsPantryPass is checked apart from Type, so a Pantry Pass reward gets an empty
            // description whatever its type; any other non-coupon reward gets the suffix.
            return rewardModel.Type != RewardType.Coupon && !rewardModel.IsPantryPass()
                ? $" x {_rewardDescriptionTextCreator.CreateSimple(rewardModel, metadata)}"
                : string.Empty;
        }
    }
}
