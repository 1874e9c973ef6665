/*
 * Wraps one milestone marker of the maximized widget, showing its completion state and an optional
 * reward. `SetPosition` moves the control's content, so the caller decides where the marker sits.
 * `SetRewardView` first switches the reward container to its shown state and then places the
 * reward inside it.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundMaximizedWidgetMilestoneView : UiControl, IWomenSoccerPreRoundMaximizedWidgetMilestoneView
    {
        #region Fields

        private readonly IControlComponentHolder _milestoneStates;

        private readonly ContainerNode _rewardContainer;
        private readonly IControlComponentHolder _rewardContainerStates;

        #endregion

        #region Constructors

        public WomenSoccerPreRoundMaximizedWidgetMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _milestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            _rewardContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rewards_container");
            _rewardContainer = rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
        }

        #endregion

        #region IWomenSoccerPreRoundMaximizedWidgetMilestoneView implementation

        public void SetPosition(Vector2D position)
        {
            Content.TransformModel.Position = position;
        }

        public void SetCompleted()
        {
            _milestoneStates.ToState("completed");
        }

        /// <summary>
        /// Each call adds one more child to the reward placeholder and removes nothing already
        /// there.
        /// </summary>
        public void SetRewardView(IContentView reward)
        {
            _rewardContainerStates.ToState("show");
            _rewardContainer.AddChild(reward);
        }

        #endregion
    }
}
