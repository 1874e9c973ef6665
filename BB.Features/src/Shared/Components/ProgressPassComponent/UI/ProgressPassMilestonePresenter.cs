/*
 * Presents one progress pass milestone card. SetDataAsync receives a milestone model with an
 * integer tag and sends it either to setup, which fills the view and its rewards component, or to
 * progression, which plays the milestone's queued state changes. Progression changes the model
 * through Complete and Activate as it animates, so the model and the view stay in step.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Rewards.Command;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.UI.ModelView;
using Monosyne.Scene.V3;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI
{
    internal class ProgressPassMilestonePresenter: DataViewAsyncPresenterBase<IProgressPassMilestoneView, ProgressPassMilestone>
    {
        /// <summary>
        /// Command that fills a rewards component; each setup call passes it this card's own
        /// rewards component.
        /// </summary>
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
		
        public ProgressPassMilestonePresenter(
            IProgressPassMilestoneView view,
            ISetupRewardsComponentCommand setupRewardsComponentCommand) : base(view)
        {
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// Tag 0 sets the card up and tag 1 plays its queued state transitions; any other tag
        /// throws.
        /// </summary>
        protected override Task SetDataAsync(ProgressPassMilestone currentModel, ProgressPassMilestone previousModel, int tag, CancellationToken token)
        {
            // These tag values exist only inside this method, so callers must pass the plain
            // integers 0 and 1.
            const int setupModel = 0;
            const int playProgressionAnimation = 1;
            switch (tag)
            {
                case setupModel:
                    return SetupViewAsync(currentModel, token);
                case playProgressionAnimation:
                    return ProcessProgressionAsync(currentModel, token);
                default:
                    throw new ArgumentOutOfRangeException(nameof(tag), tag, null);
            }
        }

        private async Task ProcessProgressionAsync(ProgressPassMilestone milestone, CancellationToken token)
        {
            // Transitions are applied one at a time; each one changes the model before its
            // animation is awaited, so the model already holds the new state while the animation
            // plays.
            foreach (var milestoneTransition in milestone.StateTransitions)
            {
                switch (milestoneTransition)
                {
                    case ProgressPassMilestoneTransitionKind.ToCompleted:
                        milestone.Complete();
                        await View.AnimateToCompleteAsync(milestone, token);
                        break;
                    case ProgressPassMilestoneTransitionKind.ToActive:
                        milestone.Activate();
                        await View.AnimateToActiveAsync(milestone, token);
                        break;
                    default:
                        // Any other transition kind throws and ends the loop, and the transitions
                        // before it stay applied to the model.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private Task SetupViewAsync(ProgressPassMilestone currentModel, CancellationToken token)
        {
            // The view is filled synchronously first. The card's draw order then follows its
            // milestone number. View.Content must be a ControlNode, or the cast throws before the
            // rewards are set up.
            View.Setup(currentModel);
            ((ControlNode)View.Content).DrawOrder = currentModel.Number;

            // MarketPromo rewards are left out of the card's rewards component.
            return _setupRewardsComponentCommand.ExecuteAsync(
                View.RewardsComponent,
                currentModel.RewardViews.Where(rv => rv.Type != Features.Models.Rewards.RewardType.MarketPromo).ToArray(),
                token);
        }
    }
}
