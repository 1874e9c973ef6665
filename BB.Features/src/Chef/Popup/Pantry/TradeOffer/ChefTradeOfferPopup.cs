/*
 * Binds named nodes of a scene tree (indexed reward buttons, the chosen-reward container, a state
 * holder and four buttons) and re-raises their clicks as events for a controller to handle. A
 * three-value stage field ties the methods together: Initialize sets it, the choose-gift click
 * moves it to Gifts, and GoToCollectStateAsync moves it to Collect. ShowAsync and HideAsync then
 * pick their state transition by that stage. The back button closes the popup only in the Gifts
 * stage, and OnDispose detaches the named handlers and disposes the ingredients component.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefTradeOfferPopup : BB.Assets.Popup<Unit>, IChefTradeOfferPopup
    {
        /// <summary>
        /// Each event starts with an empty delegate, so Invoke is never called on null even when
        /// nobody has subscribed.
        /// </summary>
        public event Action ChooseGiftButtonClicked = () => { };
        public event Action MaybeLaterButtonClicked = () => { };
        public event Action<int> AcceptButtonClicked = a => { };
        public event Action ThanksButtonClicked = () => { };
        public event Action CollectButtonClicked = () => { };

        /// <summary>
        /// Selects which transition names ShowAsync, HideAsync and OnBackButton use.
        /// </summary>
        internal enum PopupState
        {
            Initial,
            Gifts,
            Collect
        }

        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractButtonNode _chooseGiftButton;
        private readonly AbstractButtonNode _thanksButton;
        private readonly AbstractButtonNode _maybeLaterButton;

        private readonly IChefTradeOfferIngredientsComponent _ingredientsComponent;

        /// <summary>
        /// Holds Initial, the enum default, until Initialize or a transition sets it.
        /// </summary>
        private PopupState _popupState;

        public ChefTradeOfferPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefTradeOfferIngredientsComponent> ingredientsComponentFactory
        ) : base(rootNode, contentManager)
        {
            _ingredientsComponent = ingredientsComponentFactory(rootNode);
            // Each found pair's Key is what AcceptButtonClicked reports, so the controller
            // receives that key as the chosen reward index.
            var rewardButtons = rootNode.FindIndexed<AbstractButtonNode>("reward_btn_");
            rewardButtons.ForEach(b =>
            {
                b.Value.Clicked += () => AcceptButtonClicked(b.Key);
            });
            // One rewards component is built per reward button, in the same order as
            // rewardButtons, so the components line up with the keys raised by
            // AcceptButtonClicked.
            var rewardOptionComponents = rewardButtons
                .SelectArray(kv => new Views.Components.RewardsComponent(kv.Value));
            RewardOptionComponents = rewardOptionComponents;
            ChosenRewardComponent = new Views.Components.RewardsComponent(
                rootNode.FindByIdAndVerify<ContainerNode>("chosen_reward"));

            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _chooseGiftButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_choose_gift");
            _chooseGiftButton.Clicked += OnChooseGiftButtonClick;
            _thanksButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_thanks");
            _thanksButton.Clicked += OnThanksButtonClick;
            var collectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");
            collectButton.Clicked += () => CollectButtonClicked.Invoke();
            _maybeLaterButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_later");
            _maybeLaterButton.Clicked += OnMaybeLaterButtonClick;
            // The later button also goes to the base HandleCloseButton, in addition to raising
            // MaybeLaterButtonClicked.
            HandleCloseButton(_maybeLaterButton);
        }

        public Views.Components.IRewardsComponent[] RewardOptionComponents { get; }

        public Views.Components.IRewardsComponent ChosenRewardComponent { get; }

        /// <summary>
        /// Must run before ShowAsync, because ShowAsync picks its transition from the stage stored
        /// here.
        /// </summary>
        public void Initialize(PopupState state, IReadOnlyList<IChefTradeOfferIngredientView> views)
        {
            _popupState = state;
            _ingredientsComponent.SetupIngredientTemplates(views);
        }

        public Task GoToCollectStateAsync()
        {
            // The stage is set before the transition starts, so a HideAsync issued afterwards uses
            // "hide_collect".
            _popupState = PopupState.Collect;
            return _popupStates.ToStateAsync("collect_transition");
        }

        public Task ShowAsync()
        {
            // Collect has no show transition: for example, Initialize(Collect) followed by
            // ShowAsync returns an already completed task and plays nothing.
            return _popupState switch
            {
                PopupState.Initial => _popupStates.ToStateAsync("show"),
                PopupState.Gifts => _popupStates.ToStateAsync("show_gifts"),
                _ => Task.CompletedTask
            };
        }

        public Task HideAsync()
        {
            return _popupState switch
            {
                PopupState.Initial => _popupStates.ToStateAsync("hide"),
                PopupState.Gifts => _popupStates.ToStateAsync("hide_gifts"),
                PopupState.Collect => _popupStates.ToStateAsync("hide_collect"),
                _ => Task.CompletedTask
            };
        }

        protected override void OnDispose()
        {
            // Only the handlers held in fields are detached here; the ingredients component is
            // disposed before the base cleanup runs.
            _chooseGiftButton.Clicked -= OnChooseGiftButtonClick;
            _thanksButton.Clicked -= OnThanksButtonClick;
            _maybeLaterButton.Clicked -= OnMaybeLaterButtonClick;
            _ingredientsComponent.Dispose();
            base.OnDispose();
        }

        protected override CancelResult OnBackButton()
        {
            // In Gifts the back button closes with Unit.Nothing; Initial and Collect ignore it.
            if (_popupState == PopupState.Gifts)
            {
                DoClose(Unit.Nothing);
                return CancelResult.Canceled;
            }

            return CancelResult.IgnoreCancel;
        }

        private void OnChooseGiftButtonClick()
        {
            // The stage changes before the transition and the event, so subscribers and a later
            // HideAsync see Gifts (which hides with "hide_gifts").
            _popupState = PopupState.Gifts;
            _popupStates.ToState("gifts_transition");
            ChooseGiftButtonClicked.Invoke();
        }

        private void OnThanksButtonClick() => ThanksButtonClicked.Invoke();

        private void OnMaybeLaterButtonClick() => MaybeLaterButtonClicked.Invoke();
    }
}
