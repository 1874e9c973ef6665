/*
 * Draws one milestone cell using the round number text and two state holders.
 * "progression_element" shows completion, and "milestone" shows the milestone's own look. A
 * rewards component is wrapped from "rewards_cont". Setup jumps both holders straight to states
 * that match the model's current State and IsLast. The Animate methods instead play transition
 * states asynchronously and change only the completion holder. The last milestone uses "_last"
 * variants of the completion states.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI.Views
{
    internal class ProgressPassMilestoneView : UiControl, IProgressPassMilestoneView
    {
        private readonly IControlComponentHolder _completionStates;
        private readonly AbstractTextRendererNode _roundNumberTextRendererNode;
        private readonly IControlComponentHolder _milestoneStates;

        public ProgressPassMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // These ids must match node ids in the view's content.
            _completionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progression_element");
            _roundNumberTextRendererNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_number_tf");
            _milestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");
        }

        public IRewardsComponent RewardsComponent { get; }

        /// <summary>
        /// Virtual, so derived views can add to the setup of the number text and states.
        /// </summary>
        public virtual void Setup(ProgressPassMilestone milestoneModel)
        {
            _roundNumberTextRendererNode.SetText(milestoneModel.Number.ToString());
            SetMilestoneCompletionStatus(milestoneModel);
        }

        public Task AnimateToCompleteAsync(ProgressPassMilestone progressPassMilestone, CancellationToken token)
        {
            // Example: a last milestone plays "to_complete_last" and any other plays
            // "to_complete". The returned task lets callers await the animation or cancel it
            // through the token.
            return _completionStates.ToStateAsync(progressPassMilestone.IsLast ? "to_complete_last" : "to_complete", token);
        }

        public Task AnimateToActiveAsync(ProgressPassMilestone progressPassMilestone, CancellationToken token)
        {
            return _completionStates.ToStateAsync(progressPassMilestone.IsLast ? "to_actual_last" : "to_actual", token);
        }

        private void SetMilestoneCompletionStatus(ProgressPassMilestone milestoneModel)
        {
            // Left empty for every milestone except the last.
            var suffix = string.Empty;

            if (milestoneModel.IsLast)
            {
                suffix = "_last";
            }

            // The milestone holder is set before the completion holder, and SetMilestoneState
            // throws first for an unknown state.
            SetMilestoneState(milestoneModel);
            switch (milestoneModel.State)
            {
                case ProgressPassMilestoneState.Active:
                    _completionStates.ToState("actual" + suffix);
                    break;
                case ProgressPassMilestoneState.Completed:
                    _completionStates.ToState("complete" + suffix);
                    break;
                case ProgressPassMilestoneState.Inactive:
                    // Inactive always uses "default" with no suffix, even for the last milestone.
                    _completionStates.ToState("default");
                    break;
                default:
                    // Thrown for any State value outside the three handled ones.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetMilestoneState(ProgressPassMilestone milestone)
        {
            // The last milestone always shows "last", whatever its State.
            if (milestone.IsLast)
            {
                _milestoneStates.ToState("last");
                return;
            }
            else
            {
                switch (milestone.State)
                {
                    // Active and Inactive share the same look here; only Completed differs.
                    case ProgressPassMilestoneState.Active:
                    case ProgressPassMilestoneState.Inactive:
                        _milestoneStates.ToState("incompleted");
                        return;
                    case ProgressPassMilestoneState.Completed:
                        _milestoneStates.ToState("completed");
                        return;
                }
            }

            // Reached only for a non-last milestone whose State is none of the three handled
            // values.
            throw new ArgumentOutOfRangeException();
        }
    }
}
