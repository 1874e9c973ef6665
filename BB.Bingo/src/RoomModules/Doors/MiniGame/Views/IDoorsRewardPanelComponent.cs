/*
 * Reward panel started from a long amount by Initialize, multiplied by an int through a frame
 * pulse, with a container node and a target world position.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsRewardPanelComponent
    {
        ContainerNode RewardContainer { get; }

        Vector2D GetMultiplierTargetWorldPosition();
        void Multiply(int multiplier, IFramePulse framePulse);
        void Initialize(long currentAmount);
    }
}
