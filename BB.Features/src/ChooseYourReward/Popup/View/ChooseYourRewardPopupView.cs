/*
 * Popup view that holds one reward slot component per index. `SetRewardWrapperViews` must run
 * first, because it creates the components that every other member uses.
 * `SetRevealableRewardViews` fills the known slots and completes the setup source. `ShowAsync`
 * forwards slot clicks and plays "show". `OnShowed` plays the start state, waits for setup, marks
 * empty slots unrevealed and reveals the filled ones. A "reveal_unpicked" scene event reveals the
 * remaining slots in unpicked mode. After a choice, `UpdateRewardViews`,
 * `ShowSelectAnimationAsync` and `HideAsync` finish the flow, and the popup closes with `Unit`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Utils;
using Monosyne.Events;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal class ChooseYourRewardPopupView
        : Popup<Unit>, IChooseYourRewardPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _rewardsAmountStates;
        private readonly ContainerNode _flyTarget;

        /// <summary>
        /// Completed by `SetRevealableRewardViews`; because `SetResult` throws if called twice,
        /// that method may run only once.
        /// </summary>
        private readonly TaskCompletionSource<bool> _setupRevealableRewardsSource;

        private Dictionary<int, ChooseYourRewardPopupRewardComponent>? _rewardComponents;

        public event Action<int> RewardClicked = _ => { };

        public ChooseYourRewardPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _rewardsAmountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rewards_states");
            _flyTarget = rootNode.FindByIdAndVerify<ContainerNode>("fly_target"); 
            var popupNode = rootNode.FindByIdAndVerify<ContainerNode>("popup");
            // Scene animations can send this event to reveal the slots that were not chosen.
            popupNode.AddEventHandler("reveal_unpicked", OnRevealUnpickedRequested);

            _setupRevealableRewardsSource = new TaskCompletionSource<bool>();
            IgnoreBackButton();
        }

        public void SetRewardWrapperViews(IReadOnlyList<IRewardWrapperView> hiddenRewardViews)
        {
            // Picks the layout for the slot count; three wrappers select "count_3".
            _rewardsAmountStates.ToState($"count_{hiddenRewardViews.Count}");

            // Keys are list positions, 0 through N−1, matching the indices the controller uses.
            _rewardComponents = hiddenRewardViews
                .Select((v, i) => new ChooseYourRewardPopupRewardComponent(_rootNode, v, i))
                .ToDictionary(c => c.RewardIndex, c => c);
        }

        public void SetRevealableRewardViews(Dictionary<int, RewardViewDescriptionHolder> revealableRewardViews)
        {
            // Every key must be an existing slot index, or the dictionary indexer throws.
            revealableRewardViews
                .ForEach(kv => _rewardComponents![kv.Key].SetRewardView(kv.Value));
            _setupRevealableRewardsSource.SetResult(true);
        }

        public Task ShowAsync()
        {
            // Re-raises each slot's click as the popup's own `RewardClicked` event.
            _rewardComponents!.ForEach(kv => 
                kv.Value.RewardClicked += i => RewardClicked(i)
            );
            return _popupStates.ToStateAsync("show");
        }

        public void UpdateRewardViews(
            Dictionary<int, RewardViewDescriptionHolder> views,
            int chosenIndex)
        {
            // Replaces the views of the listed slots only; slots not in `views` keep their current
            // state.
            views.ForEach(kv => _rewardComponents![kv.Key].SetRewardView(kv.Value));
        }

        public async Task ShowSelectAnimationAsync(int chosenOptionIndex, bool needToReveal)
        {
            var chosenComponent = _rewardComponents![chosenOptionIndex];

            // The reveal is not awaited, so it plays while the reward flies.
            if (needToReveal)
                chosenComponent.RevealAsync(false);

            // Only the other slots that were already revealed switch to the unpicked look.
            _rewardComponents
                .Where(kv => kv.Key != chosenOptionIndex && kv.Value.IsRevealed)
                .ForEach(kv => kv.Value.ToRevealedUnpickedState());

            await chosenComponent.FlyRewardAsync(_flyTarget);
            await chosenComponent.ToAfterFlyStateAsync();
        }

        public async Task HideAsync()
        {
            await _popupStates.ToStateAsync("hide");
            // Closes the popup only after the hide animation has finished.
            DoClose(Unit.Nothing);
        }

        protected override async void OnShowed()
        {
            base.OnShowed();
            await ShowStartAllRewardsAsync();
            // The known rewards may be set after the show starts, so the reveal waits for them
            // here.
            await _setupRevealableRewardsSource.Task;
            
            // Slots that still have no view are shown as unrevealed.
            _rewardComponents!.Select(kv => kv.Value).Where(v => !v.HaveRewardView).ForEach(v => v.ToUnrevealedState());
            await RevealRewardsAsync(false);
        }

        private Task ShowStartAllRewardsAsync()
        {
            return Task.WhenAll(_rewardComponents!.Select(kv => kv.Value.StartAsync()));
        }

        private Task RevealRewardsAsync(bool isUnpickedMode)
        {
            // Only slots that have a view and are not yet revealed are revealed; after
            // `UpdateRewardViews` fills the hidden slots, the "reveal_unpicked" event reveals only
            // those slots.
            return Task.WhenAll(_rewardComponents!
                .Where(c => c.Value.HaveRewardView && !c.Value.IsRevealed)
                .Select(c => c.Value.RevealAsync(isUnpickedMode)));
        }

        private async void OnRevealUnpickedRequested(Event a)
        {
            // Runs in unpicked mode for the slots the player did not choose.
            await RevealRewardsAsync(true);
        }
    }
}
