/*
 * Drives the kitchen page header by switching named states on control holders found in the scene
 * under the root node, and by writing category, dish-count and timer text. The constructor
 * resolves every node once by id, except the in-progress text and category holders, which are
 * looked up again on each call. Four holders carry separate concerns: "kitchen_header" runs show,
 * hide and switch transitions; "kitchen_progress" selects the locked, in-progress, completed or
 * special look; "kitchen_category" marks the final category; "header_states" and "header" pick the
 * kitchen header and hide the main one. A reward banner view is swapped in a placeholder only when
 * the reward model changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Headers.Regular {
    internal class ChefRegularHeaderKitchenComponent : IChefRegularHeaderKitchenComponent {
        private readonly ContainerNode _rootNode;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly ContainerNode _rewardBannerPlaceholder;
        private readonly IControlComponentHolder _transitionStatesHolder;
        private readonly IControlComponentHolder _kitchenStatesHolder;
        private readonly IControlComponentHolder _headerStatesHolder;
        private readonly IControlComponentHolder _badgeBannerControl;
        private readonly IControlComponentHolder _badgeImageControl;
        private readonly IChefProgressBarComponent _progressBar;
        private readonly AbstractTextRendererNode _categoryNameTextNode;
        private readonly AbstractTextRendererNode _specialDishTimerText;
        /// <summary>
        /// Decides whether a new reward equals the current one, so an unchanged reward keeps its
        /// banner instead of rebuilding it.
        /// </summary>
        private readonly IEqualityComparer<StyleUiModel> _styleUiModelEqualityComparer;
        private readonly IControlComponentHolder _headerStates;
        private readonly IControlComponentHolder _mainStates;

        /// <summary>
        /// Banner view currently placed in the reward placeholder; it is replaced when a different
        /// reward arrives.
        /// </summary>
        private IContentView _rewardBannerView;
        private StyleUiModel _reward;

        public ChefRegularHeaderKitchenComponent(ContainerNode rootNode, Func<ContainerNode, string, IChefProgressBarComponent> chefProgressBarComponentFactory, IStyleUiViewFactory styleUiViewFactory) {
            _rootNode = rootNode;
            _styleUiViewFactory = styleUiViewFactory;
            // The progress bar is built by the injected factory from the root node and the
            // "progress_kitchen" id.
            _progressBar = chefProgressBarComponentFactory(_rootNode, "progress_kitchen");
            _kitchenStatesHolder = rootNode.FindById<IControlComponentHolder>("kitchen_category");
            _transitionStatesHolder = rootNode.FindById<IControlComponentHolder>("kitchen_header");
            _headerStatesHolder = rootNode.FindById<IControlComponentHolder>("kitchen_progress");
            _badgeBannerControl = rootNode.FindById<IControlComponentHolder>("badge_complete_banner");
            _badgeImageControl = rootNode.FindById<IControlComponentHolder>("badge_complete_img");
            FlyProgressDestinationNode = rootNode.FindById<ContainerNode>("fly_placeholder_kitchen");
            BadgeDestinationNode = rootNode.FindById<ContainerNode>("badge_fly_to");
            _rewardBannerPlaceholder = rootNode.FindById<ContainerNode>("styled_ui_special_placeholder");
            // Content and the transition holder are both found by the id "kitchen_header", so
            // transitions play on the node handed out as Content.
            Content = rootNode.FindById<ContainerNode>("kitchen_header");
            _categoryNameTextNode = rootNode.FindById<AbstractTextRendererNode>("header_category_name");
            _specialDishTimerText = rootNode.FindById<AbstractTextRendererNode>("tf_special_timer");
            _styleUiModelEqualityComparer = new ChefStyleUiModelEqualityComparer();
            _headerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("header_states");
            _mainStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("header");
        }

        public ContainerNode Content { get; }
        public ContainerNode FlyProgressDestinationNode { get; }
        public ContainerNode BadgeDestinationNode { get; }

        public Task SwitchCategoryOffAsync() => _transitionStatesHolder.ToStateAsync("switch_off");

        public Task SwitchCategoryOnAsync() => _transitionStatesHolder.ToStateAsync("switch_on");

        /// <summary>
        /// Puts "header_states" into "kitchen" before the "show" transition, so the header animates
        /// in with the kitchen look already chosen.
        /// </summary>
        public Task ShowAsync() {
            ToKitchenState();
            return _transitionStatesHolder.ToStateAsync("show");
        }

        public Task HideAsync() => _transitionStatesHolder.ToStateAsync("hide");

        public Task DisappearAsync() => _transitionStatesHolder.ToStateAsync("hide_delay");

        /// <summary>
        /// Same as ShowAsync but jumps straight to the "default" transition state without awaiting
        /// an animation.
        /// </summary>
        public void Show() {
            ToKitchenState();
            _transitionStatesHolder.ToState("default");
        }

        /// <summary>
        /// The null-conditional skips the write when the timer node field is null; the text comes
        /// from TimeFormatter, not from this class.
        /// </summary>
        public void SetSpecialDishTimerText(TimeSpan time) => _specialDishTimerText?.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(time));

        /// <summary>
        /// The main header's hide finishes before the kitchen show starts, so the two animations
        /// run one after the other.
        /// </summary>
        public async Task HideMainAndShowKitchenAsync() {
            await _mainStates.ToStateAsync("hide");
            await ShowAsync();
        }

        public void SetLastCategoryMode(bool lastCategory) {
            _kitchenStatesHolder.ToState(lastCategory ? "final_category" : "default_category");
        }

        public void SetCategoryCompleted(string categoryName, bool animated) {
            _headerStatesHolder.ToState(animated ? "completed" : "completed_static");
            _categoryNameTextNode.SetText(categoryName);
        }

        public void SetCategoryLocked(string categoryName) {
            _headerStatesHolder.ToState("locked");
            _categoryNameTextNode.SetText(categoryName);
        }

        /// <summary>
        /// Sets the in-progress look, name and "cooked/total" text, then picks the category state
        /// from orderId, e.g. orderId 2 gives "category_2", and jumps the bar to the percent
        /// computed from the two counts.
        /// </summary>
        public void SetCategoryInProgress(string name, int orderId, int cookedDishesCount, int totalDishesCount) {
            _headerStatesHolder.ToState("in_progress");
            _rootNode.FindById<AbstractTextRendererNode>("header_category_name_incomplete").SetText(name);
            _rootNode.FindById<AbstractTextRendererNode>("tf_dish_count").SetText($"{cookedDishesCount}/{totalDishesCount}");
            _rootNode.FindById<IControlComponentHolder>("category").ToState($"category_{orderId}");

            var percent = MathUtils.GetDisplayPercent(cookedDishesCount, totalDishesCount);
            _progressBar.SetProgressImmediately(percent);
        }

        /// <summary>
        /// Like SetCategoryInProgress but without the name or category state; with 3 of 8 dishes
        /// the text reads "3/8" and the returned task follows the bar's animated fill.
        /// </summary>
        public Task UpdateCategoryProgressAnimatedAsync(int cookedDishesCount, int totalDishesCount) {
            _headerStatesHolder.ToState("in_progress_animated");
            _rootNode.FindById<AbstractTextRendererNode>("tf_dish_count").SetText($"{cookedDishesCount}/{totalDishesCount}");

            var percent = MathUtils.GetDisplayPercent(cookedDishesCount, totalDishesCount);
            return _progressBar.SetProgressAnimatedAsync(percent);
        }

        /// <summary>
        /// _reward is stored before the view is created, so a later call with an equal reward
        /// returns early even when creation failed this time.
        /// </summary>
        public void UpdateSpecialDishReward(StyleUiModel reward) {
            if (_styleUiModelEqualityComparer.Equals(reward, _reward)) return;
            _reward = reward;

            // The old banner is taken out before the new one is made, so the placeholder is empty
            // when the factory cannot create a view.
            _rewardBannerPlaceholder.RemoveChild(_rewardBannerView, ComponentRemoveMode.OneStep);

            // The new view is sized to the placeholder's bounding rectangle; only a created view
            // is added and kept for the next swap.
            if (_styleUiViewFactory.TryCreateRemoteView(reward, _rewardBannerPlaceholder.BoundingRect.Size(), out var view)) {
                _rewardBannerPlaceholder.AddChild(view);
                _rewardBannerView = view;
            }
        }

        public void SetSpecial() => _headerStatesHolder.ToState("special_with_placeholder");

        public void SetRestaurantJustCompleted() => _headerStatesHolder.ToState("restaurant_completed");

        public void ShowBadgeBanner() => _badgeBannerControl.ToState("show_badge");

        public Task SetDinerBadgeAsync() => _badgeImageControl.ToStateAsync("show");

        public void ToKitchenState() => _headerStates.ToState("kitchen");
    }
}
