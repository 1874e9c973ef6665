/*
 * Wraps one reward slot of the popup scene, found through node ids that end in the slot index. The
 * constructor puts the wrapper view under the slot's skin placeholder and connects both the
 * wrapper and the slot button to one `RewardClicked` event carrying the index. The other methods
 * move the slot's control component through named states ("start", "unrevealed", "reveal", "fly",
 * "after_fly" and others) and set the `HaveRewardView` and `IsRevealed` flags. The popup view
 * reads those flags to decide which slots to reveal.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal class ChooseYourRewardPopupRewardComponent
    {
        private readonly ContainerNode _rewardPlaceholder;
        private readonly AbstractTextRendererNode _rewardDescription;
        private readonly IControlComponentHolder _rewardStates;
        private readonly ContainerNode _flyContainer;
        private readonly ContainerNode _componentContainer;

        private IContentView? _rewardView;

        /// <summary>
        /// The empty default handler means `Invoke` always has a target.
        /// </summary>
        public event Action<int> RewardClicked = _ => { };
        public readonly int RewardIndex;
        public readonly IRewardWrapperView WrapperView;

        public ChooseYourRewardPopupRewardComponent(
            AbstractNode rootNode,
            IRewardWrapperView wrapperView,
            int rewardIndex)
        {
            WrapperView = wrapperView;
            RewardIndex = rewardIndex;

            // Ids are built from the index; for slot 2 this looks up "reward_skin_ph_2".
            rootNode.FindByIdAndVerify<ContainerNode>($"reward_skin_ph_{rewardIndex}")
                .AddChild(wrapperView);
            _rewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>($"reward_ph_{rewardIndex}");
            _rewardDescription = rootNode.FindByIdAndVerify<AbstractTextRendererNode>($"reward_text_tf_{rewardIndex}");
            // The same "reward_{index}" node is used both as the state holder and as the container
            // whose draw order is raised during the fly.
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>($"reward_{rewardIndex}");
            _componentContainer = rootNode.FindByIdAndVerify<ContainerNode>($"reward_{rewardIndex}");
            _flyContainer = rootNode.FindByIdAndVerify<ContainerNode>($"fly_container_{rewardIndex}");
            var rewardButton = rootNode.FindByIdAndVerify<AbstractButtonNode>($"reward_btn_{rewardIndex}");

            // A click on either the wrapper or the button raises the same index.
            wrapperView.Clicked += OnRewardClicked;
            rewardButton.Clicked += OnRewardClicked;
        }

        public bool HaveRewardView { get; private set; }
        public bool IsRevealed { get; private set; }

        public void SetRewardView(RewardViewDescriptionHolder viewWithDescription)
        {
            // Removes any earlier view first, so the placeholder holds only one reward view when
            // views are replaced after a selection.
            _rewardView?.RemoveFromParent();
            _rewardView = viewWithDescription.View;

            _rewardPlaceholder.AddWithScaling(_rewardView!);
            _rewardDescription.SetText(viewWithDescription.Description);

            HaveRewardView = true;
        }

        public Task RevealAsync(bool isUnpickedMode)
        {
            // Set before the animations run, so a reveal pass started meanwhile skips this slot
            // instead of playing the reveal again.
            IsRevealed = true;

            // Unpicked mode uses a separate state for rewards the player did not choose.
            var stateName = isUnpickedMode ? "reveal_unpicked" : "reveal";
            var scaleContainerAnimation = _rewardStates.ToStateAsync(stateName);
            var wrapperAnimation = WrapperView.ShowRevealAnimationAsync();
            // Finishes only when both the state animation and the wrapper's reveal animation are
            // done.
            return Task.WhenAll(scaleContainerAnimation, wrapperAnimation);
        }

        public void ToRevealedUnpickedState()
        {
            _rewardStates.ToState("revealed_unpicked");
        }

        public Task ToAfterFlyStateAsync()
        {
            return _rewardStates.ToStateAsync("after_fly");
        }

        public Task FlyRewardAsync(ContainerNode flyTarget)
        {
            _rewardStates.ToState("fly");
            // The highest draw order keeps the flying slot drawn above the other slots.
            _componentContainer!.DrawOrder = int.MaxValue;

            // The move lasts as long as the "fly" state, so the movement and the state animation
            // end together.
            var flyDuration = _rewardStates.FindStateDuration("fly");
            var moveAction = _flyContainer.GetMoveAction(flyTarget, flyDuration);
            return moveAction.StartActionAsync(_flyContainer.GetFramePulse());
        }

        public void ToUnrevealedState()
        {
            _rewardStates.ToState("unrevealed");
        }

        public Task StartAsync()
        {
            return _rewardStates.ToStateAsync("start");
        }

        private void OnRewardClicked()
        {
            RewardClicked.Invoke(RewardIndex);
        }
    }
}
