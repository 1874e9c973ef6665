/*
 * Plays the Doors mini-game animations for a picked door: multipliers moving to the reward panel,
 * a reward container, a promo chest, and a bubble effect at a touch. The three door animations are
 * awaitable and cancellable and take the selected door index and a frame pulse; the bubble
 * animation is a synchronous call given the touch.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Input;

namespace BB.Bingo.RoomModules.Doors.MiniGame
{
    public interface IDoorsAnimator
    {
        Task RunMultiplierAnimationsAsync(IDoorsRewardPanelComponent rewardPanel, IDoorsWorldView world,
            int selectedDoorIndex, int worldIndex, IReadOnlyList<IDoorsMultiplierView> multipliers,
            IFramePulse framePulse, CancellationToken cancellationToken);

        Task RunRewardContainerAnimationAsync(IDoorsMiniGameView miniGameView, IDoorsWorldView world, int selectedDoorIndex,
            IFramePulse framePulse, RewardModel rewardModel, CancellationToken cancellationToken);

        Task RunPromoChestAnimationAsync(IDoorsMiniGameView miniGameView, IDoorsWorldView world, int selectedDoorIndex,
            IFramePulse framePulse, CancellationToken cancellationToken);

        void RunBubbleClickAnimation(Touch touch, IDoorsBubbleClickView clickView, IDoorsWorldView world);
    }
}
