/*
 * A single milestone marker in the maximized trail popup. At construction it looks up its "modes"
 * state holder and its "additional_reward_ph" placeholder. It lets its owner place it
 * horizontally, switch it to the completed state, and put an extra reward view into the
 * placeholder, scaled uniformly to fill it.
 */
using BB.Assets;
using BB.Bingo.RoomModules.PlainTrail.MiniGame.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundMaximizedMilestoneView : UiControl, IPlainTrailPreRoundMaximizedMilestoneView
    {
        private readonly IControlComponentHolder _milestoneStates;
        private readonly ContainerNode _additionalRewardContainer;

        public PlainTrailPreRoundMaximizedMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            _additionalRewardContainer = rootNode.FindByIdAndVerify<ContainerNode>("additional_reward_ph");
        }

        public void SetPosition(float positionX)
        {
            // The X is in the parent's local space; the maximized widget passes a progress
            // fraction multiplied by its race length.
            Content.TransformModel.PositionX = positionX;
        }

        public void SetStateComplete()
        {
            _milestoneStates.ToState("completed");
        }

        public void SetAdditionalReward(IContentView reward)
        {
            _additionalRewardContainer.AddWithScaling(reward, StretchMode.UniformToFill);
        }
    }
}
