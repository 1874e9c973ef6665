/*
 * Defines the per-item view model for Chef menu dishes and the base view that renders one dish in
 * a scrolling menu. The base view finds its state holders, check marks, badge and dish button in
 * the item's node tree. It also places a remote image node inside the dish placeholder. SetData
 * restarts the state machine, then sets each holder from the dish's cooked, cook-readiness and
 * featured-ingredient flags and sets the image path. A click plays the press state and raises
 * DishClicked with the current dish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Domain.Models;
using BB.Features.Resources.Remote;
using BB.Features.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.State;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Common.Menu.Item
{
    /// <summary>
    /// Pairs a dish with its index; ImagePath and Selected are set by callers after construction.
    /// </summary>
    internal class ChefMenuDishViewModel
    {
        public readonly DishModel Dish;
        public readonly int Index;

        public string ImagePath;
        public bool Selected;

        public ChefMenuDishViewModel(DishModel dish, int index)
        {
            Dish = dish;
            Index = index;
        }

    }

    internal class ChefMenuDishViewBase<TViewModel> : UiControl, IDataView<TViewModel>, IScrollItem, IDisposable, IChefMenuDishViewBase
        where TViewModel : ChefMenuDishViewModel
    {
        private readonly IControlComponentHolder _checkComplete;
        private readonly ContainerNode _dishPlaceholder;
        private readonly RemoteResourceNode<RemoteResourceContentView> _dishImage;
        private readonly IControlComponentHolder _badgeStates;
        private IDisposable _disposeLayers;
        
        protected readonly IControlComponentHolder MainStates;
        protected readonly IControlComponentHolder CheckReadyHolder;
        protected readonly AbstractButtonNode DishButton;

        protected TViewModel CurrentViewModel;

        public event Action<DishModel> DishClicked = a => {};
        
        protected IReadOnlyList<AbstractNode> ExtractedLayers;

        protected ChefMenuDishViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            MainStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("main_states");
            _checkComplete = _rootNode.FindByIdAndVerify<IControlComponentHolder>("check_complete");
            CheckReadyHolder = _rootNode.FindByIdAndVerify<IControlComponentHolder>("check_ready");
            _dishPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("dish_placeholder");
            _badgeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("featured_icon");
            DishButton = _rootNode.FindById<AbstractButtonNode>("btn_dish");

            DishButton.Clicked += OnDishClicked;
            // The image node is sized to the placeholder's bounds and added as its child;
            // OnDispose removes it again.
            _dishImage = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader) { BoundingRect = _dishPlaceholder.BoundingRect };

            _dishPlaceholder.AddChild(_dishImage);
        }

        public IReadOnlyList<GameComponent> Views => ExtractedLayers;

        public Size ItemSize => _rootNode.BoundingRect.Size();

        public virtual Task ShowAsync(int index)
        {
            // Uses a show state for the item's index when the state machine defines one. For
            // example, index 2 plays show_2 if it exists and otherwise falls back to show_0.
            var state = $"show_{index}";
            if (!MainStates.HasState(state))
            {
                state = "show_0";
            }

            return MainStates.ToStateAsync(state);
        }

        /// <summary>
        /// The tag argument is ignored; derived views change binding behaviour by overriding
        /// SetDataInternal.
        /// </summary>
        public void SetData(TViewModel model, int tag = 0)
        {
            SetDataInternal(model);
        }

        public void DoClick()
        {
            MainStates.ToState("play_down");
        }
        
        protected override void OnDispose()
        {
            _dishPlaceholder.RemoveChild(_dishImage);
            _disposeLayers.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Maps the cook state to a check-ready holder state: ReadyToCook shows it,
        /// ReadyToCookFirstTime plays make_first_time, and any other state hides it. Derived views
        /// can override this mapping.
        /// </summary>
        protected virtual string GetCheckReadyState(DishModel dish)
        {
            switch (dish.CookState)
            {
                case CookStateType.ReadyToCook:
                    return "show";
                case CookStateType.ReadyToCookFirstTime:
                    return "make_first_time";
                default:
                    return "hide";
            } 
        }
        
        /// <summary>
        /// Extracts the item's layers into ExtractedLayers, which Views exposes to the scroll list,
        /// and keeps the returned handle for OnDispose to dispose.
        /// </summary>
        protected void ExtractLayers()
        {
            _disposeLayers = _rootNode.ExtractLayersForScrollItem(out ExtractedLayers);
        }
        
        protected virtual void SetDataInternal(TViewModel model)
        {
            CurrentViewModel = model;
            // Restarting the state machine first keeps states left by earlier data from carrying
            // over to this dish.
            _rootNode.RestartStateMachine();
            MainStates.ToState("default");
            _checkComplete.ToState(model.Dish.WasCooked ? "show" : "hide");
            CheckReadyHolder.ToState(GetCheckReadyState(CurrentViewModel.Dish));
            _badgeStates.ToState(model.Dish.HasFeaturedIngredients ? "on" : "off");
            _dishImage.Path = CurrentViewModel.ImagePath;
        }
        
        private void OnDishClicked()
        {
            DoClick();
            // DishClicked starts as a no-op delegate, so raising it without subscribers does not
            // throw. CurrentViewModel comes from the last SetData call.
            DishClicked(CurrentViewModel.Dish);
        }
    }
}
