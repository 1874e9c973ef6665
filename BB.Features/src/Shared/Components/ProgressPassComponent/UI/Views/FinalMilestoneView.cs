/*
 * Controls the progress pass's final-milestone overlay. The constructor resolves its state holder,
 * round-number text and rewards container from the root node, and Setup writes the maximum round
 * number. ShowAsync and HideAsync move the state holder between its inactive and active states
 * through animation states.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.ResourceSystem.Content.Texts;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI.Views
{
    internal class FinalMilestoneView : IFinalMilestoneView, IShowablePopup, IHidablePopup
    {
        private readonly IControlComponentHolder _finalMilestoneStates;
        private readonly AbstractTextRendererNode _roundNumberTextRendererNode;

        public FinalMilestoneView(AbstractNode rootNode)
        {
            _finalMilestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("final_milestone");
            _roundNumberTextRendererNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_number_tf");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void Setup(int maxRoundNumber)
        {
            _roundNumberTextRendererNode.SetText(maxRoundNumber.ToCommaSeparatedString());
        }

        public Task ShowAsync()
        {
            // Starts the show animation only from "inactive". In any other state, including
            // mid-animation, it returns a completed task and changes nothing.
            return _finalMilestoneStates.InState("inactive") ? _finalMilestoneStates.ToStateAsync("active_anim") : Task.CompletedTask;
        }

        public Task HideAsync()
        {
            // Starts the hide animation only from "active". Any other state gets a completed task
            // with no change.
            return _finalMilestoneStates.InState("active") ? _finalMilestoneStates.ToStateAsync("inactive_anim") : Task.CompletedTask;
        }
    }
}
