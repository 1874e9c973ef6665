/*
 * Drives the dish description panel: its show and hide transitions, the dish name, the dish-type
 * badge, the cooked checkmark, the featured badge and a remote styled reward banner. All node
 * lookups happen once in the constructor, under the 'dish_descr' node of the given root. The sync
 * and async show and hide methods share one _isShown flag, so a transition plays only when the
 * visible state actually changes, whichever variant is called. UpdateDishType and
 * UpdateSpecialDish both write the dish-type control, so whichever runs last decides its state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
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
using Monosyne.Scene.V3.Widgets;
using BB.Assets;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal class ChefDishDescriptionComponent : IChefDishDescriptionComponent
    {
        /// <summary>
        /// Being protected, this field is reachable from derived types, which can set further
        /// states on the same dish-type control.
        /// </summary>
        protected readonly IControlComponentHolder DishTypeControl;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly IReadOnlyList<AbstractTextRendererNode> _dishNameNodes;
        private readonly IControlComponentHolder _dishDescriptionControl;
        private readonly IControlComponentHolder _dishCookedCheckmarkControl;
        private readonly ContainerNode _rewardBannerPlaceholder;
        private readonly FlagIndicator _featuredBadgeStates;

        /// <summary>
        /// Holds the banner currently in the placeholder, so the next UpdateSpecialDish can remove
        /// it before adding a new one.
        /// </summary>
        private IContentView _rewardBannerView;

        private bool _isShown;

        public ChefDishDescriptionComponent(ContainerNode rootNode, IStyleUiViewFactory styleUiViewFactory)
        {
            _styleUiViewFactory = styleUiViewFactory;
            var dishDescrNode = rootNode.FindByIdAndVerify<ControlNode>("dish_descr");
            _dishDescriptionControl = dishDescrNode;
            _dishNameNodes = dishDescrNode.FindAllById<AbstractTextRendererNode>("name");
            DishTypeControl = dishDescrNode.FindByIdAndVerify<IControlComponentHolder>("disc_type");
            _dishCookedCheckmarkControl = dishDescrNode.FindByIdAndVerify<IControlComponentHolder>("check_complete");
            _rewardBannerPlaceholder = dishDescrNode.FindByIdAndVerify<ContainerNode>("styled_ui_special_placeholder");
            _featuredBadgeStates = new FlagIndicator(dishDescrNode, "featured_icon", "on", "off");
        }

        public void Show()
        {
            if (!_isShown)
            {
                _isShown = true;
                _dishDescriptionControl.ToState("show");
            }
        }

        public void Hide()
        {
            if (_isShown)
            {
                _isShown = false;
                _dishDescriptionControl.ToState("hide");
            }
        }

        public Task ShowAsync()
        {
            if (!_isShown)
            {
                // The flag flips before the transition runs, so a second ShowAsync during the
                // animation returns a completed task instead of restarting it.
                _isShown = true;
                return _dishDescriptionControl.ToStateAsync("show");
            }

            return Task.CompletedTask;
        }

        public Task HideAsync()
        {
            if (_isShown)
            {
                _isShown = false;
                return _dishDescriptionControl.ToStateAsync("hide");
            }

            return Task.CompletedTask;
        }

        public void UpdateName(string name)
        {
            _dishNameNodes.ForEach(x => x.SetText(name));
        }

        public void UpdateSpecialDish(StyleUiModel rewardStyleUiModel)
        {
            DishTypeControl.ToState("special_with_placeholder");

            // The previous banner is taken out first, so if creating the new view fails the
            // placeholder is left empty.
            _rewardBannerPlaceholder.RemoveChild(_rewardBannerView, ComponentRemoveMode.DisposeIfNeeded);
            if (_styleUiViewFactory.TryCreateRemoteView(
                    rewardStyleUiModel,
                    _rewardBannerPlaceholder.BoundingRect.Size(),
                    out var view)
               )
            {
                _rewardBannerPlaceholder.AddChild(view);
                _rewardBannerView = view;
            }
        }

        public void UpdateDishType(DishModel dish)
        {
            // The secret category takes precedence, so a secret dish whose type is Featured still
            // shows the secret badge.
            if (dish.Category.IsSecret)
            {
                DishTypeControl.ToState("secret_disc");
            }
            else if (dish.Type == DishType.Featured)
            {
                DishTypeControl.ToState("featured_disc");
            }
            else
            {
                DishTypeControl.ToState("default_disc");
            }
        }

        public void AnimateDishCookedCheckmark()
        {
            // 'complete' is the animated state, while SetDishCookedCheckmark sets the checkmark
            // directly to 'static' or 'hidden'.
            _dishCookedCheckmarkControl.ToState("complete");
        }

        public void SetDishCookedCheckmark(bool isChecked)
        {
            _dishCookedCheckmarkControl.ToState(isChecked ? "static" : "hidden");
        }

        public void UpdateFeaturedBadge(bool isFeatured)
        {
            _featuredBadgeStates.SetVisible(isFeatured);
        }
    }
}
