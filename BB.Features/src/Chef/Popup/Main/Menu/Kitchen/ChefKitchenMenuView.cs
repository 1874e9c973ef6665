/*
 * Drives the kitchen dish menu, which can be hidden, shown as a collapsed label or expanded into
 * the full menu. Visible and IsExpanded record the current form and decide which appearing state
 * each call plays, so the methods keep those flags in step with the animations. Configure installs
 * the table binding, which creates pooled dish views by view model type and wires each view's
 * click to the base handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Main.Menu.Kitchen.Item;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen
{
    internal class ChefKitchenMenuView : ChefMenuViewBase, IChefKitchenMenuView
    {
        /// <summary>Initial pool capacity for dish views</summary>
        private const int InitialCapacityDishes = 6;

        /// <summary>Initial pool capacity for featured dish views</summary>
        private const int InitialCapacityDishesFeatured = 1;

        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// State holder for the light that plays over a category swipe.
        /// </summary>
        private readonly IControlComponentHolder _swipeLightStates;

        /// <summary>Expand/Collapse button clicked</summary>
        public event Action ExpandBtnClicked = () => { };

        public ChefKitchenMenuView(ContainerNode node
            , IHierarchicContentManager hierarchicContentManager
            , IUiFactory uiFactory
            , Func<ContainerNode, IChefMenuCategoryComponent> componentFactory) :
            base(node, hierarchicContentManager, componentFactory)
        {
            _uiFactory          = uiFactory;
            _swipeLightStates   = node.FindById<IControlComponentHolder>("swipe_light");
            
            var expandButton = node.FindById<AbstractButtonNode>("btn_expander");
            // The lambda reads the event at click time, so subscribers added later are still
            // reached. The empty default handler means no null check is needed.
            expandButton.Clicked += () => ExpandBtnClicked();
        }

        /// <inheritdoc />
        public bool IsExpanded { get; private set; } = true;

        /// <inheritdoc />
        public override void Hide(bool animated = true)
        {
            // An animated hide plays only from a visible menu: "disappear" when expanded and
            // "label_hide" when collapsed. A non-animated hide jumps straight to "hidden".
            if (animated)
            {
                // trigger only if visible
                if (Visible)
                {
                    AppearingStates.ToState(IsExpanded ? "disappear" : "label_hide");
                }
            }
            else
            {
                AppearingStates.ToState("hidden");
            }
            
            // Visible is cleared in every branch, while IsExpanded keeps its value.
            Visible = false;
        }

        /// <inheritdoc />
        public Task PlayCategorySwipeLightAsync(CancellationToken token)
        {
            return _swipeLightStates.ToStateAsync("swipe_show", token);
        }

        /// <inheritdoc />
        public Task ShowCollapsedAsync(CancellationToken token, bool forceAnimation = false)
        {
            // Animates only when the menu is hidden, expanded or forced. A menu that is already
            // visible and collapsed returns a completed task; for example, Visible true and
            // IsExpanded false with no force plays nothing.
            if (!Visible || IsExpanded || forceAnimation)
            {
                Visible = true;
                IsExpanded = false;
                return AppearingStates.ToStateAsync("show_label", token);
            }
            
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public Task ExpandAsync(CancellationToken token)
        {
            // The flag is set before the animation starts, so it already reads as expanded while
            // "show_menu" plays. Visible is not changed here.
            IsExpanded = true;
            return AppearingStates.ToStateAsync("show_menu", token);
        }

        /// <inheritdoc />
        public Task CollapseAsync(CancellationToken token)
        {
            IsExpanded = false;
            return AppearingStates.ToStateAsync("hide_to_label", token);
        }

        /// <inheritdoc />
        public void Configure(string dishPath
            , string featuredDishPath
            , string secretDishPath)
        {
            // Each view model type is bound to its own view type, built from its own path. Plain
            // and secret dishes start with a pool capacity of 6, featured dishes with 1.
            IDataViewBinding binding =
                
                new TableNodeBindingBuilder()

                    .Add<ChefKitchenMenuDishViewModel, ChefKitchenMenuDishView<ChefKitchenMenuDishViewModel>>(
                        () => CreateMenuView<ChefKitchenMenuDishView<ChefKitchenMenuDishViewModel>>(dishPath),
                        InitialCapacityDishes)

                    .Add<ChefKitchenMenuDishFeaturedViewModel, ChefKitchenMenuDishView<ChefKitchenMenuDishFeaturedViewModel>>(
                        () => CreateMenuView<ChefKitchenMenuDishView<ChefKitchenMenuDishFeaturedViewModel>>(featuredDishPath),
                        InitialCapacityDishesFeatured)
                    
                    .Add<ChefKitchenMenuDishSecretViewModel, ChefKitchenMenuDishView<ChefKitchenMenuDishSecretViewModel>>(
                        () => CreateMenuView<ChefKitchenMenuDishView<ChefKitchenMenuDishSecretViewModel>>(secretDishPath),
                        InitialCapacityDishes)
                    
                    .Build();

            DishesTableNode.Binding = binding;
        }

        private TView CreateMenuView<TView>(string dishPath) where TView : IChefMenuDishViewBase
        {
            var view = _uiFactory.Create<TView>(dishPath);
            // Every view made for the table forwards its dish click to OnDishClicked.
            view.DishClicked += OnDishClicked;
            return view;
        }
    }
}
