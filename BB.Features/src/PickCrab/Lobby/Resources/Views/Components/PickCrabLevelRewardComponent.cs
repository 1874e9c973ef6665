/*
 * Switches the dashboard between showing the last level's reward and showing the last-round badge,
 * which move in opposite directions. Hiding the reward puts the badge into "show", and showing the
 * reward puts it into "hide". A flag turns repeated calls into no-ops, so the state holder is only
 * driven on a real change.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Lobby.Resources.Views.Components
{
    internal class PickCrabLevelRewardComponent : IPickCrabLevelRewardComponent
    {
        private readonly IControlComponentHolder _lastRoundBadgeStates;
        /// <summary>
        /// The flag starts true, so a ShowLastLevelReward call before any HideLastLevelReward does
        /// nothing.
        /// </summary>
        private bool _isLastLevelRewardShown = true;

        public PickCrabLevelRewardComponent(ContainerNode rootNode)
        {
            _lastRoundBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("last_round_badge");
            LevelRewardsComponent = rootNode.FindAndWrapWithVisibleRewardsComponent("event_reward");
            FramePulse = rootNode.GetFramePulse();
        }

        public IFramePulse FramePulse { get; }

        public IVisibleRewardsComponent LevelRewardsComponent { get; }

        public void HideLastLevelReward()
        {
            if (!_isLastLevelRewardShown)
            {
                return;
            }
            _isLastLevelRewardShown = false;

            _lastRoundBadgeStates.ToState("show");
            // The false argument is passed to both Hide and Show, which keeps the two calls
            // symmetric.
            LevelRewardsComponent.Hide(false);
        }

        public void ShowLastLevelReward()
        {
            if (_isLastLevelRewardShown)
            {
                return;
            }
            _isLastLevelRewardShown = true;

            _lastRoundBadgeStates.ToState("hide");
            LevelRewardsComponent.Show(false);
        }
    }
}
