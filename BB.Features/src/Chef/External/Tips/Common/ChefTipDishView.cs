/*
 * Fills the dish card shown inside a tip, using one of two view models. A regular or promo dish
 * sets name, rewards, image and a promo/regular state. A special dish places a remotely styled
 * banner, sized to its placeholder, and switches to a placeholder layout. Both overloads set the
 * ready-to-cook state and return this so calls can be chained.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Common
{
    internal class ChefTipDishView : UiControl, IChefTipDishView
    {
        private readonly IStyleUiViewFactory _styleUiViewFactory;

        // Nodes
        private readonly IControlComponentHolder _typeStates;
        private readonly ContainerNode _dishBannerPlaceholder;
        private readonly TextIndicator _name;
        private readonly AmountIndicator _reward;
        private readonly AmountIndicator _rewardPromo;
        private readonly ImageIndicator _image;
        private readonly IControlComponentHolder _readyToCookStates;

        public ChefTipDishView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader, 
            IStyleUiViewFactory styleUiViewFactory) 
            : base(rootNode, contentManager)
        {
            _styleUiViewFactory = styleUiViewFactory;
            // Find nodes
            _typeStates = rootNode.FindById<IControlComponentHolder>("type_states");
            _readyToCookStates = rootNode.FindById<IControlComponentHolder>("ready_to_cook_states");
            _dishBannerPlaceholder = rootNode.FindById<ContainerNode>("styled_ui_special_placeholder");
            
            // Create children
            _name = new TextIndicator(rootNode, "tf_dish");
            _reward = new AmountIndicator(rootNode, "tf_credit");
            _rewardPromo = new AmountIndicator(rootNode, "tf_credit_promo");
            _image = new ImageIndicator(rootNode, "dish_ph", loader);
        }

        /// <summary>
        /// Both reward labels are always filled. The type state decides which one is visible.
        /// </summary>
        public IChefTipDishView WithViewModel(ChefTipDishViewModel model)
        {
            _readyToCookStates.ToState(model.IsReadyToCook ? "ready" : "not_ready");
            _name.SetText(model.Name);
            _reward.SetValue(model.Reward);
            _rewardPromo.SetValue(model.RewardPromo);
            _image.SetPath(model.DishImagePath);
            _typeStates.ToState(model.Promo ? "promo" : "regular");

            return this;
        }

        /// <summary>
        /// The banner is added only when the factory manages to create it, but the layout still
        /// switches to "special_with_placeholder", so the placeholder can stay empty. Name, reward
        /// and image are not touched by this overload.
        /// </summary>
        public IChefTipDishView WithViewModel(ChefTipSpecialDishViewModel model)
        {
            _readyToCookStates.ToState(model.IsReadyToCook ? "ready" : "not_ready");
            
            if (_styleUiViewFactory.TryCreateRemoteView(model.DishBanner, _dishBannerPlaceholder.BoundingRect.Size(), out var view))
            {
                _dishBannerPlaceholder.AddChild(view);
            }
            
            _typeStates.ToState("special_with_placeholder");

            return this;
        }
    }

    /// <summary>
    /// Immutable data for a regular or promo dish card, read by the matching WithViewModel
    /// overload.
    /// </summary>
    public class ChefTipDishViewModel
    {
        public readonly string Name;
        public readonly int Reward;
        public readonly bool Promo;
        public readonly int RewardPromo;
        public readonly bool IsReadyToCook;
        public readonly string DishImagePath;

        public ChefTipDishViewModel(string name, int reward, bool promo, int rewardPromo, bool isReadyToCook, string dishImagePath)
        {
            Name = name;
            Reward = reward;
            Promo = promo;
            RewardPromo = rewardPromo;
            IsReadyToCook = isReadyToCook;
            DishImagePath = dishImagePath;
        }
    }

    /// <summary>
    /// Immutable data for a special dish card: the style model for the banner and the ready-to-cook
    /// flag.
    /// </summary>
    public class ChefTipSpecialDishViewModel
    {
        public readonly StyleUiModel DishBanner;
        public readonly bool IsReadyToCook;

        public ChefTipSpecialDishViewModel(StyleUiModel dishBanner, bool isReadyToCook)
        {
            DishBanner = dishBanner;
            IsReadyToCook = isReadyToCook;
        }
    }
}
