/*
 * Level reward display: a visible-rewards component, a frame pulse, and calls to hide or show the
 * last level reward.
 */
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.PickCrab.Lobby.Resources.Views.Components
{
    internal interface IPickCrabLevelRewardComponent
    {
        IVisibleRewardsComponent LevelRewardsComponent { get; }

        IFramePulse FramePulse { get; }

        void HideLastLevelReward();

        void ShowLastLevelReward();
    }
}
