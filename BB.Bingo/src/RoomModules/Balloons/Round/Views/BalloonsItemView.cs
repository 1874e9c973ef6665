/*
 * Wraps the balloon item's state holder, switching between show, hide, blow and reward states, and
 * exposes the rewards component and the frame pulse that the route view runs its actions on.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using Monosyne.Actions.Interval;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Common.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.Round.Views
{
    internal class BalloonsItemView : UiControl, IBalloonsItemView
    {
        private readonly IControlComponentHolder _balloonStates;

        public BalloonsItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _balloonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("balloon_states");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }
        public IFramePulse FramePulse => _balloonStates.FramePulse;

        public void Show() => _balloonStates.ToState("show");

        /// <summary>
        /// Acts only from the show state, so hiding an item that is not shown, or hiding it twice,
        /// does nothing; withAnim picks hide_anim over hide.
        /// </summary>
        public void Hide(bool withAnim = false)
        {
            if (_balloonStates.InState("show"))
                _balloonStates.ToState(withAnim ? "hide_anim" : "hide");
        }

        /// <summary>
        /// Returns an action that switches to blow and waits, so it can be sequenced; the reward
        /// action below works the same way.
        /// </summary>
        public AbstractIntervalAction GetBlowUpAction() => _balloonStates.ChangeStateAndWait("blow");
        
        public AbstractIntervalAction GetShowRewardAction() => _balloonStates.ChangeStateAndWait("show_reward");
    }
}
