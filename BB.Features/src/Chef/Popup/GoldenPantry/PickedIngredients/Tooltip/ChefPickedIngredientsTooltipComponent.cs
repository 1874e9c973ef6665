/*
 * Shows the picked ingredients as a horizontally scrolling table filled column by column. The
 * constructor derives rows per column and visible columns from the container size divided by one
 * item's size, then wires the table's scroll bar, column snapping and scroll handler.
 * InitializeTemplate sets the binding that creates row views, and AddIngredient and
 * RemoveIngredient rebuild the whole table model from the backing list and show the scroll bar
 * only when there are more columns than fit. On each scroll, every visible view's horizontal
 * progress is recomputed, and the sound state is triggered when that progress crosses 50 percent.
 */
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.Tooltip
{
    internal class ChefPickedIngredientsTooltipComponent : IChefPickedIngredientsTooltipComponent
    {
        /// <summary>
        /// Percent of scroll progress. The sound plays when a view's progress moves from one side
        /// of this value to the other.
        /// </summary>
        private const float PlayScrollSoundScrollThreshold = 50f;
        private readonly IUiFactory _uiFactory;
        private readonly TableNode _ingredientsTable;
        private readonly IControlComponentHolder _scrollBarStates;
        private readonly int _visibleColumnsCount;
        private readonly int _ingredientsPerColunm;
        private readonly IDisposable _scrollBehaviorDisposable;
        private readonly List<PickedIngredientViewModel> _pickedIngredients;
        private readonly IControlComponentHolder _scrollSoundStates;
        private readonly int _ingredientsTableWidth;
        private readonly int _ingredientWidth;
        /// <summary>
        /// Last progress recorded for each view model, set on first sighting and again each time
        /// the sound fires.
        /// </summary>
        private readonly Dictionary<PickedIngredientViewModel, float> _viewsPositionProgressPercent =
            new Dictionary<PickedIngredientViewModel, float>();

        public ChefPickedIngredientsTooltipComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;

            _scrollSoundStates = rootNode.FindById<IControlComponentHolder>("scroll_sound");
            _scrollBarStates = rootNode.FindById<IControlComponentHolder>("scrollbar_tooltip");
            var itemContainer = rootNode.FindById<ContainerNode>("item_container_tooltip");
            var itemBounds = rootNode.FindById("item_bounds_tooltip").BoundingRect;

            // Rounded ratios of container size to item size, e.g. container height 300 and item
            // height 100 give 3 ingredients per column.
            _ingredientsPerColunm = MathHelper.Round(itemContainer.BoundingRect.Height / (float)itemBounds.Height);
            _visibleColumnsCount = MathHelper.Round(itemContainer.BoundingRect.Width / (float)itemBounds.Width);

            var table = new TableNode(rootNode.Game)
            {
                BoundingRect = itemContainer.BoundingRect,
                DefaultRowHeight = itemBounds.Height,
                DefaultColumnWidth = itemBounds.Width,
                HorizontalBar = rootNode.FindById<AbstractScrollBarNode>("scroll_bar_tooltip")
            };
            _ingredientsTable = table;

            _ingredientsTableWidth = itemContainer.BoundingRect.Width;
            _ingredientWidth = itemBounds.Width;

            _ingredientsTable.Scroll += OnScroll;
            // Scrolling works by whole columns, one item width at a time.
            _scrollBehaviorDisposable =
                _ingredientsTable.SetupFixedWindowScrollBehaviour(ScrollMode.ByColumn, itemBounds.Width);

            itemContainer.AddChild(_ingredientsTable);

            _pickedIngredients = new List<PickedIngredientViewModel>();
        }

        public void InitializeTemplate(string ingredientTemplatePath)
        {
            // The view pool holds one column more than is visible, e.g. 3 per column and 4 visible
            // columns give 3 × 5 = 15 views.
            _ingredientsTable.Binding = new TableNodeBindingBuilder().Add<PickedIngredientViewModel, ChefTooltipPickedIngredientView>(
                () => _uiFactory.Create<ChefTooltipPickedIngredientView>(ingredientTemplatePath, true),
                _ingredientsPerColunm * (_visibleColumnsCount + 1)).Build();
        }

        /// <summary>
        /// Invalidates from index 0 so existing views re-read their data, such as amounts, without
        /// building a new model.
        /// </summary>
        public void UpdateIngredients() => _ingredientsTable.DataModel.Invalidate(0);

        public void AddIngredient(PickedIngredientModel pickedIngredient, string path)
        {
            var pickedIngredientViewModel = new PickedIngredientViewModel(pickedIngredient, path);
            _pickedIngredients.Add(pickedIngredientViewModel);
            _ingredientsTable.DataModel = CreateTableModel();

            SetScrollBarVisibility(_ingredientsTable.DataModel.ColumnsCount > _visibleColumnsCount);
        }

        public void RemoveIngredient(PickedIngredientModel pickedIngredient)
        {
            // Matches by ingredient Id rather than by instance; First throws if no picked
            // ingredient has that Id.
            PickedIngredientViewModel viewModel =
                _pickedIngredients.First(x => x.PickedIngredient.Ingredient.Id == pickedIngredient.Ingredient.Id);

            _pickedIngredients.Remove(viewModel);
            _ingredientsTable.DataModel = CreateTableModel();

            SetScrollBarVisibility(_ingredientsTable.DataModel.ColumnsCount > _visibleColumnsCount);
        }

        /// <summary>
        /// Columns = ceiling(count / per column), e.g. 7 items with 3 per column give 3 columns,
        /// and an empty list gives 0.
        /// </summary>
        private TableModel<PickedIngredientViewModel> CreateTableModel() =>
            new TableModel<PickedIngredientViewModel>(_ingredientsPerColunm,
                (int) Math.Ceiling(_pickedIngredients.Count / (double) _ingredientsPerColunm),
                _pickedIngredients.ToArray());

        private void SetScrollBarVisibility(bool isVisible) =>
            _scrollBarStates.ToState(isVisible ? "visible" : "invisible");

        private void OnScroll(Vector2D contentOffset) => UpdateShelvesScrollProgress(contentOffset);

        private void UpdateShelvesScrollProgress(Vector2D contentOffset)
        {
            IList<(ChefTooltipPickedIngredientView view, PickedIngredientViewModel model)> visiblePairs =
                _ingredientsTable.GetVisibleViewModelPairs<ChefTooltipPickedIngredientView, PickedIngredientViewModel>();

            // Reads visiblePairs by position, covering only its first _visibleColumnsCount
            // entries; empty view or model slots are skipped.
            for (var i = 0; i < _visibleColumnsCount; i++)
            {
                (ChefTooltipPickedIngredientView view, PickedIngredientViewModel model) = visiblePairs[i];

                if (view == null || model == null)
                {
                    continue;
                }

                // Worked example: table width 400, item width 100, view at x 200 after the offset
                // gives 100 × (400 − 200) / 500 = 40. Progress is 0 at the right edge and 100 once
                // the view is a full item width past the left edge.
                float viewPositionX = view.PositionX - contentOffset.X;
                float scrollPercent = 100 * (_ingredientsTableWidth - viewPositionX) /
                                      (_ingredientsTableWidth + _ingredientWidth);

                ProcessScrollSound(model, scrollPercent);
            }
        }

        private void ProcessScrollSound(PickedIngredientViewModel model, float scrollPercent)
        {
            if (!_viewsPositionProgressPercent.ContainsKey(model))
            {
                // On first sighting the current value is stored, so that call can never trigger
                // the sound.
                _viewsPositionProgressPercent.Add(model, scrollPercent);
            }

            // The product is negative only when stored and new progress lie on opposite sides of
            // 50, e.g. stored 40 and new 60 give (−10)(10) < 0. A value of exactly 50 gives zero
            // and does not trigger.
            if ((_viewsPositionProgressPercent[model] - PlayScrollSoundScrollThreshold) *
                (scrollPercent - PlayScrollSoundScrollThreshold) < 0)
            {
                _scrollSoundStates.ToState("on");
                // The stored value moves only when the sound fires, so the next crossing is
                // measured from the far side of the threshold.
                _viewsPositionProgressPercent[model] = scrollPercent;
            }
        }

        /// <summary>
        /// Releases the column scroll behaviour and detaches the table from the container.
        /// </summary>
        public void Dispose()
        {
            _scrollBehaviorDisposable.Dispose();
            _ingredientsTable.RemoveFromParent();
        }
    }
}
