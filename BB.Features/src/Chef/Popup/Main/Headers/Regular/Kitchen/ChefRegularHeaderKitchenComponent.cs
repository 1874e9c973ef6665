/*
 * Drives the kitchen header of the chef main page through named states on control holders found in
 * the root node. One holder shows, hides and switches the whole header. One marks whether the
 * category is the final one. One switches between the in-progress, completed, locked, special and
 * restaurant-completed looks, while text nodes and a progress bar show the category name, dish
 * count and progress. It also exposes the nodes that fly-in animations target and swaps in a
 * remotely styled reward banner for the special dish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.Views;
using BB.MonosyneExt;
using BB.Utils;
using BB.Assets;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Headers.Regular.Kitchen
{
    internal class ChefRegularHeaderKitchenComponent :
        IChefRegularHeaderKitchenComponent, IChefRegularHeaderAnimator
    {
        public ContainerNode Content { get; }
        /// <summary>
        /// Targets exposed for animations elsewhere: progress fly-ins land on this node and badge
        /// fly-ins on BadgeDestinationNode.
        /// </summary>
        public ContainerNode FlyProgressDestinationNode { get; }
        public ContainerNode BadgeDestinationNode { get; }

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

        private readonly IEqualityComparer<StyleUiModel> _styleUiModelEqualityComparer;
        
        private IContentView _rewardBannerView;
        private StyleUiModel _reward;

        public ChefRegularHeaderKitchenComponent(
            ContainerNode rootNode, 
            Func<ContainerNode, string, IChefProgressBarComponent> chefProgressBarComponentFactory,
            IStyleUiViewFactory styleUiViewFactory)
        {
            _rootNode = rootNode;
            _styleUiViewFactory = styleUiViewFactory;
            // The progress bar is built by the factory from the root node and the
            // "progress_kitchen" id.
            _progressBar = chefProgressBarComponentFactory(_rootNode, "progress_kitchen");

            // The kitchen holder selects final or default category, the transition holder handles
            // show, hide and switch states, and the header holder selects the category progress
            // look.
            _kitchenStatesHolder = rootNode.FindById<IControlComponentHolder>("kitchen_category");
            _transitionStatesHolder = rootNode.FindById<IControlComponentHolder>("kitchen_header");
            _headerStatesHolder = rootNode.FindById<IControlComponentHolder>("kitchen_progress");
            _badgeBannerControl = rootNode.FindById<IControlComponentHolder>("badge_complete_banner");
            _badgeImageControl = rootNode.FindById<IControlComponentHolder>("badge_complete_img");

            FlyProgressDestinationNode = rootNode.FindById<ContainerNode>("fly_placeholder_kitchen");
            BadgeDestinationNode = rootNode.FindById<ContainerNode>("badge_fly_to");

            _rewardBannerPlaceholder = rootNode.FindById<ContainerNode>("styled_ui_special_placeholder");
            // Content is the same "kitchen_header" node the transition holder was taken from.
            Content = rootNode.FindById<ContainerNode>("kitchen_header");

            _categoryNameTextNode = rootNode.FindById<AbstractTextRendererNode>("header_category_name");
            _specialDishTimerText = rootNode.FindById<AbstractTextRendererNode>("tf_special_timer");

            // Used by UpdateSpecialDishReward to skip rebuilding the banner when the reward has
            // not changed.
            _styleUiModelEqualityComparer = new ChefStyleUiModelEqualityComparer();
        }

        /// <summary>
        /// The async members return the holder's task for the state change, so callers can await a
        /// transition before their next step.
        /// </summary>
        public Task SwitchCategoryOffAsync()
        {
            return _transitionStatesHolder.ToStateAsync("switch_off");
        }

        public Task SwitchCategoryOnAsync()
        {
            return _transitionStatesHolder.ToStateAsync("switch_on");
        }

        public Task ShowAsync()
        {
            return _transitionStatesHolder.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _transitionStatesHolder.ToStateAsync("hide");
        }

        /// <summary>
        /// Differs from HideAsync only in targeting the "hide_delay" state.
        /// </summary>
        public Task DisappearAsync()
        {
            return _transitionStatesHolder.ToStateAsync("hide_delay");
        }

        public void Show()
        {
            _transitionStatesHolder.ToState("default");
        }

        public void SetSpecialDishTimerText(TimeSpan time)
        {
            // Null-conditional, so a layout without "tf_special_timer" simply shows no timer.
            _specialDishTimerText?.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(time));
        }

        public void SetLastCategoryMode(bool lastCategory)
        {
            _kitchenStatesHolder.ToState(lastCategory ? "final_category" : "default_category");
        }

        public void SetCategoryCompleted(string categoryName, bool animated)
        {
            // animated picks the animated "completed" state or the still "completed_static" one;
            // both set the same name text.
            _headerStatesHolder.ToState(animated ? "completed" : "completed_static");
            _categoryNameTextNode.SetText(categoryName);
        }

        public void SetCategoryLocked(string categoryName)
        {
            _headerStatesHolder.ToState("locked");
            _categoryNameTextNode.SetText(categoryName);
        }

        /// <summary>
        /// Looks up its nodes on every call. With orderId 2 and 3 of 8 dishes cooked, the category
        /// holder goes to "category_2", the count reads "3/8" and the bar jumps to
        /// MathUtils.GetDisplayPercent(3, 8).
        /// </summary>
        public void SetCategoryInProgress(string name, int orderId, int cookedDishesCount, int totalDishesCount)
        {
            _headerStatesHolder.ToState("in_progress");
            _rootNode.FindById<AbstractTextRendererNode>("header_category_name_incomplete").SetText(name);
            _rootNode.FindById<AbstractTextRendererNode>("tf_dish_count").SetText($"{cookedDishesCount}/{totalDishesCount}");
            _rootNode.FindById<IControlComponentHolder>("category").ToState($"category_{orderId}");

            var progress = MathUtils.GetDisplayPercent(cookedDishesCount, totalDishesCount);
            _progressBar.SetProgressImmediately(progress);
        }

        /// <summary>
        /// Sets the same count text and percent as SetCategoryInProgress, but uses the
        /// "in_progress_animated" state and animates the bar; the returned task is the bar's own.
        /// </summary>
        public Task UpdateCategoryProgressAnimatedAsync(int cookedDishesCount, int totalDishesCount)
        {
            _headerStatesHolder.ToState("in_progress_animated");
            _rootNode.FindById<AbstractTextRendererNode>("tf_dish_count").SetText($"{cookedDishesCount}/{totalDishesCount}");

            var progress = MathUtils.GetDisplayPercent(cookedDishesCount, totalDishesCount);
            return _progressBar.SetProgressAnimatedAsync(progress);
        }

        /// <summary>
        /// A model equal to the stored one under the chef comparer leaves the banner untouched.
        /// Otherwise the new model is stored before its view is built, so a model whose view cannot
        /// be created is still recorded and a repeat of it is skipped.
        /// </summary>
        public void UpdateSpecialDishReward(StyleUiModel reward)
        {
            if (_styleUiModelEqualityComparer.Equals(reward, _reward))
            {
                return;
            }
            
            _reward = reward;
            // The previous banner is removed instantly before the new one is requested.
            _rewardBannerPlaceholder.RemoveChild(_rewardBannerView, ComponentRemoveMode.Instant);

            // The view is sized to the placeholder's adapted rect; if creation fails, nothing is
            // added.
            if (_styleUiViewFactory.TryCreateRemoteView(reward, _rewardBannerPlaceholder.Rect.Adapted.Size, out var view))
            {
                _rewardBannerPlaceholder.AddChild(view);
                _rewardBannerView = view;
            }
        }

        public void SetSpecial()
        {
            _headerStatesHolder.ToState("special_with_placeholder");
        }

        public void SetRestaurantJustCompleted()
        {
            _headerStatesHolder.ToState("restaurant_completed");
        }

        /// <summary>
        /// ShowBadgeBanner switches state at once, while SetDinerBadgeAsync lets callers await the
        /// badge image's "show" state.
        /// </summary>
        public void ShowBadgeBanner()
        {
            _badgeBannerControl.ToState("show_badge");
        }

        public Task SetDinerBadgeAsync()
        {
            return _badgeImageControl.ToStateAsync("show");
        }
    }
}
