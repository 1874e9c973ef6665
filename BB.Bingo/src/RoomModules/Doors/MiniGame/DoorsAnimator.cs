using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Input;

namespace BB.Bingo.RoomModules.Doors.MiniGame
{
    /// <summary>
    /// The doors mini game's animations. The world's step (the picked multiplier and its promo
    /// flag) and the other doors' values come from the info provider's mini game model by the
    /// world's index.
    /// </summary>
    internal class DoorsAnimator : IDoorsAnimator
    {
        private readonly IDoorsInfoProvider _infoProvider;
        private readonly IRewardViewFactory _rewardViewFactory;

        public DoorsAnimator(IDoorsInfoProvider infoProvider, IRewardViewFactory rewardViewFactory)
        {
            _infoProvider = infoProvider;
            _rewardViewFactory = rewardViewFactory;
        }

        /// <summary>
        /// The picked door opens on its multiplier, the multipliers fly (each its own path) to the
        /// reward panel, which multiplies its amount, and the other doors open on their values.
        /// </summary>
        public async Task RunMultiplierAnimationsAsync(IDoorsRewardPanelComponent rewardPanel, IDoorsWorldView world,
            int selectedDoorIndex, int worldIndex, IReadOnlyList<IDoorsMultiplierView> multipliers,
            IFramePulse framePulse, CancellationToken cancellationToken)
        {
            var step = _infoProvider.MiniGameModel.Steps[worldIndex];
            var placeholder = world.GetPickedMultiplierPlaceholder(selectedDoorIndex);
            foreach (var multiplier in multipliers)
            {
                placeholder.AddChild(multiplier.Content);
                multiplier.SetShowState();
            }

            await world.PickMultiplierAsync(selectedDoorIndex, step.IsPromo, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            for (var i = 0; i < multipliers.Count; i++)
            {
                multipliers[i].SetFlyingState(i + 1);
            }

            rewardPanel.Multiply(step.Multiplier, framePulse);

            var doors = _infoProvider.MiniGameModel.Levels[worldIndex].Doors;
            var unpicked = Enumerable.Range(0, doors.Count).Where(i => i != selectedDoorIndex).ToArray();
            foreach (var index in unpicked)
            {
                world.SetUnpickedValue(index, doors[index].CurrentMultiplier, doors[index].OldMultiplier);
            }

            await world.OpenUnpickedAsync(unpicked, cancellationToken);
        }

        /// <summary>
        /// The picked door of the last world opens on the reward container the round's bar holds.
        /// </summary>
        public async Task RunRewardContainerAnimationAsync(IDoorsMiniGameView miniGameView, IDoorsWorldView world,
            int selectedDoorIndex, IFramePulse framePulse, RewardModel rewardModel, CancellationToken cancellationToken)
        {
            var rewardView = _rewardViewFactory.Create(rewardModel, null);
            world.GetPickedRewardContainerPlaceholder(selectedDoorIndex).AddChild(rewardView.Content);
            await world.PickRewardContainerAsync(selectedDoorIndex, cancellationToken);
        }

        /// <summary>
        /// The picked door of the last world opens on the promo chest, which flies to the view's
        /// chest target.
        /// </summary>
        public async Task RunPromoChestAnimationAsync(IDoorsMiniGameView miniGameView, IDoorsWorldView world,
            int selectedDoorIndex, IFramePulse framePulse, CancellationToken cancellationToken)
        {
            await world.PickPromoChestAsync(selectedDoorIndex, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await ActionUtils.StartActionAsync(world.GetPromoChestFlyAction(selectedDoorIndex), framePulse, cancellationToken);
            var chest = world.GetPromoChest(selectedDoorIndex);
            chest.RemoveFromParent();
            miniGameView.ChestTargetPlaceholder.AddChild(chest);
        }

        /// <summary>
        /// The bubble appears in the world where the touch was made.
        /// </summary>
        public void RunBubbleClickAnimation(Touch touch, IDoorsBubbleClickView clickView, IDoorsWorldView world)
        {
            world.Content.AddChild(clickView.Content);
            clickView.Content.TransformModel.Position = world.Content.CalculateWorldToLocal(touch.Location);
            clickView.Show();
        }
    }
}
