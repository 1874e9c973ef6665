/*
 * Drives the chef ingredients bar. A one-row TableNode is built inside the ingredients container,
 * and each cell shows one ingredient view. The component switches named states on several control
 * holders found by id, and runs per-view animations for showing, hiding and switching ingredients.
 * The position holder's state is chosen from the table's column count, together with a flag
 * recording whether the bar was last moved right. Clicks on a cell are turned into the
 * IngredientClicked event, which carries that cell's view model. A template must be set through
 * WithIngredientTemplate before the table has a binding that can create views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    internal class ChefIngredientsBarComponent : IChefIngredientsBarComponent, IChefIngredientsBarTutorialView
    {
        /// <summary>
        /// Starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action<ChefIngredientKitchenViewModel> IngredientClicked = a => { };

        private readonly IChefIngredientsBarTableBindingFactory _ingredientsBarTableBindingFactory;

        private readonly TableNode _ingredientsTableNode;
        private readonly IControlComponentHolder _ingredientsMovesHolder;
        private readonly IControlComponentHolder _ingredientsPositionsHolder;
        private readonly IControlComponentHolder _ingredientsControl;
        private readonly IControlComponentHolder _ingredientsBarStates;
        private readonly IControlComponentHolder _specialDishAnimationStates;
        private readonly ContainerNode _ingredientsContainer;
        /// <summary>
        /// Set to true by MoveRightAsync and to false by MoveLeftAsync or
        /// ResetIngredientsPositionType. PlaceIngredientsInCenter reads it to pick the "_open"
        /// variant of the position state.
        /// </summary>
        private bool _isInDefaultState;

        public ChefIngredientsBarComponent(ContainerNode rootNode, IChefIngredientsBarTableBindingFactory ingredientsBarTableBindingFactory)
        {
            _ingredientsBarTableBindingFactory = ingredientsBarTableBindingFactory;

            _ingredientsMovesHolder = rootNode.FindById<IControlComponentHolder>("dishes_container");
            _ingredientsPositionsHolder = rootNode.FindById<IControlComponentHolder>("positions_cont");
            _ingredientsControl = rootNode.FindById<IControlComponentHolder>("ingredients_control");
            _ingredientsBarStates = rootNode.FindById<IControlComponentHolder>("ingridients_bar");
            _specialDishAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("special_ingredients");
            _ingredientsContainer = rootNode.FindById<ContainerNode>("ingredients_cont");

            // The table fills the container's rectangle. Each cell takes its size from the
            // "ingr_size" node, so one column matches one ingredient slot.
            _ingredientsTableNode = new TableNode(rootNode.Game) { BoundingRect = _ingredientsContainer.BoundingRect };
            var rect = rootNode.FindById("ingr_size").BoundingRect;
            _ingredientsTableNode.DefaultColumnWidth = rect.Width;
            _ingredientsTableNode.DefaultRowHeight = rect.Height;
            _ingredientsContainer.AddChild(_ingredientsTableNode);

            _ingredientsTableNode.IndexTouchUp += OnIngredientClicked;
        }

        public bool IsVisible { get; private set; }

        public IChefIngredientsBarComponent WithIngredientTemplate(string path)
        {
            // Replaces the table's binding, so the views for later data are created from this
            // template path.
            _ingredientsTableNode.Binding = _ingredientsBarTableBindingFactory.Create(path);
            return this;
        }

        public Task ShowAsync()
        {
            // Reset sets the bar to "bar_on" and IsVisible to true before the views animate in.
            Reset();
            return AnimateSwitchingOnAsync();
        }

        public async Task HideAsync()
        {
            // IsVisible turns false at once. The bar moves to "bar_off" only after every view has
            // finished hiding.
            IsVisible = false;
            await AnimateHidingAsync();
            _ingredientsBarStates.ToState("bar_off");
        }

        public Task UpdateAndShowIngredientsAsync(ChefIngredientsKitchenTableModel ingredients)
        {
            UpdateIngredients(ingredients);
            return AnimateShowingAsync();
        }

        public async Task SwitchIngredientsAsync(ChefIngredientsKitchenTableModel ingredients)
        {
            // Runs in three steps: the old views switch off, the data is replaced, and the new
            // visible views switch on.
            _ingredientsControl.ToState("switch");
            await AnimateSwitchingOffAsync();
            UpdateIngredients(ingredients);
            await AnimateSwitchingOnAsync();
        }

        public Task UpdateIngredientsWithCookAnimationAsync(ChefIngredientKitchenViewModel[] ingredients)
        {
            // Pairs views and data by position: the i-th visible view animates with
            // ingredients[i]. The array needs at least as many entries as there are visible views.
            return Task.WhenAll(GetTableNodeVisibleViews().SelectArray((view, i) => view.UpdateAmountWithAnimationAsync(ingredients[i])));
        }

        public void UpdateIngredients(ChefIngredientsKitchenTableModel ingredients)
        {
            // Blocks table input while any ingredient is locked.
            _ingredientsTableNode.BlockEvents = ingredients.IsLocked;
            _ingredientsTableNode.DataModel = ingredients;
            
            // Runs after each data change, because the position state depends on the new column
            // count.
            PlaceIngredientsInCenter();   
        }

        public AbstractNode[] GetIngredientsNodes()
        {
            return _ingredientsTableNode.GetVisibleViewModelPairs<IChefIngredientKitchenView, ChefIngredientKitchenViewModel>()
                .Select(p =>p.Item1.FlyFromNode)
                .ToArray();
        }

        public void Reset()
        {
            IsVisible =  true;
            _ingredientsMovesHolder.ToState("clip");
            _ingredientsBarStates.ToState("bar_on");
        }

        public Task MoveRightAsync()
        {
            _isInDefaultState = true;
            var columnsCount = _ingredientsTableNode.DataModel.ColumnsCount;
            // For example, three columns give the state "go_right_3".
            return _ingredientsPositionsHolder.ToStateAsync($"go_right_{columnsCount}");
        }

        public Task MoveLeftAsync()
        {
            _isInDefaultState = false;
            var columnsCount = _ingredientsTableNode.DataModel.ColumnsCount;
            return _ingredientsPositionsHolder.ToStateAsync($"go_left_{columnsCount}");
        }

        public void SetupForSpecialDish(int ingredientsCount)
        {
            // For example, an ingredientsCount of 2 selects the state "show_2".
            _specialDishAnimationStates.ToState($"show_{ingredientsCount}");
        }

        public IDisposable HighlightIngredients(DedicatedRenderNode dedicatedRenderer)
        {
            return dedicatedRenderer.Highlight(_ingredientsContainer);
        }

        public bool TryGetIngredientView(int ingredientId, out IChefIngredientKitchenView view)
        {
            // Searches the table's views for one whose view model's ingredient id matches. Returns
            // false if no view matches.
            return _ingredientsTableNode.TryFindView<IChefIngredientKitchenView, ChefIngredientKitchenViewModel>(viewModel => viewModel.DishIngredient.Ingredient.Id == ingredientId, out view);
        }

        public void ResetIngredientsPositionType()
        {
            _isInDefaultState = false;
        }

        private void OnIngredientClicked(Index index)
        {
            // The table model returns the item for the clicked index's column, which is cast back
            // to its view model.
            var viewModel = (ChefIngredientKitchenViewModel)_ingredientsTableNode.DataModel.Data(index);
            IngredientClicked(viewModel);
        }

        private Task AnimateHidingAsync()
        {
            var list = GetTableNodeVisibleViews();

            var tasks = new Task[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                // Each view receives its 1-based position, so the first view gets 1, the second 2,
                // and so on.
                tasks[i] = list[i].HideAsync(i + 1);
            }

            return Task.WhenAll(tasks);
        }

        private Task AnimateSwitchingOnAsync()
        {
            return Task.WhenAll(GetTableNodeVisibleViews().Select((t, i) => t.SwitchOnAsync(i + 1)));
        }

        private Task AnimateSwitchingOffAsync()
        {
            var list = GetTableNodeVisibleViews();

            var tasks = new Task[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                tasks[i] = list[i].SwitchOffAsync(i + 1);
            }

            return Task.WhenAll(tasks);
        }

        private IReadOnlyList<IChefIngredientKitchenView> GetTableNodeVisibleViews()
        {
            var visibleItems = _ingredientsTableNode.CurrentVisibleItems;

            // Lists only the items the table currently shows, in table order. The other animations
            // use this order for their position arguments.
            return visibleItems
                .Select(s => s.ScrollItem as IChefIngredientKitchenView)
                .ToArray(visibleItems.Count);
        }

        private void PlaceIngredientsInCenter()
        {
            var columnsCount = _ingredientsTableNode.DataModel.ColumnsCount;

            // For example, four columns give "position_4_open" after MoveRightAsync and
            // "position_4" otherwise.
            _ingredientsPositionsHolder.ToState(_isInDefaultState
                ? $"position_{columnsCount}_open"
                : $"position_{columnsCount}");
        }

        private Task AnimateShowingAsync()
        {
            return Task.WhenAll(GetTableNodeVisibleViews().Select(t => t.ShowAsync()));
        }
    }
}
