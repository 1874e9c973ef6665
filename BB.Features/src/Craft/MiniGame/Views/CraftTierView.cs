/*
 * Shows one reward tier: its "tier" state, the symbol total needed to complete it, a fitted
 * progress bar and a rewards component on "rewards_cont". RewardFlyPositions reports where the
 * reward slots sit in world space for fly animations. GetCompleteAction returns the completion
 * animation as an action that ends with the state change.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Craft.Common.Models;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftTierView : UiControl, ICraftTierView
    {
        public IRewardsComponent RewardsComponent { get; }
        
        /// <summary>
        /// Recomputed at every access from the containers matched by "reward_ph_{0}", so it
        /// reflects the current world layout.
        /// </summary>
        public Vector2D[] RewardFlyPositions =>
            _rewardsContainers.SelectArray(x => x.TransformModel.WorldTransform.Position);

        private readonly IControlComponentHolder _tierStates;
        private readonly AbstractTextRendererNode _progressTextRendererNode;
        private readonly ProgressBarNode _fitProgressBar;
        private readonly IEnumerable<ContainerNode> _rewardsContainers;

        public CraftTierView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _tierStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier");
            _progressTextRendererNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_milestone");
            _fitProgressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_element");
            _rewardsContainers = rootNode.FindByIndexFormat<ContainerNode>("reward_ph_{0}");
            RewardsComponent = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("rewards_cont"));
        }

        public void Setup(CraftTierModel model)
        {
            _fitProgressBar.Numeric.Value = model.TierProgressOffset;
            _progressTextRendererNode.SetText(model.TotalSymbolsToComplete.ToCommaSeparatedString());
            // A completed tier shows "completed" even when it is the last one; otherwise the last
            // tier shows "final" and any other tier shows "regular".
            _tierStates.ToState(model.State == CraftTierState.Completed ? "completed" : model.IsLast ? "final" : "regular");
        }
        
        /// <summary>
        /// When isLast is true this plays "final_anim"; when it is false it plays "regular_anim".
        /// </summary>
        public AbstractAction GetCompleteAction(bool isLast) 
            => _tierStates.ChangeStateAndWait(isLast ? "final_anim" : "regular_anim");
    }
}
