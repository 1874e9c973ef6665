/*
 * Builds and drives the pantry's scrolling ingredients table with one shelf row view drawn behind
 * each shelf. The constructor builds a TableNode inside the item container, using the item bounds
 * as cell size and the scroll bar as its vertical bar. It then sizes the viewport for the current
 * display mode. InitializeTemplates must run before SetData: it stores the template paths, sets up
 * the cell binding and creates the first rows, and SetData uses row 0 as the timer shelf. After
 * that, dragging, scroll-position changes and SetData each call HandleVisibleRows to hide row
 * views outside the visible rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Assets.Nodes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Platform;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryTableComponent : IChefPantryTableComponent
    {
        /// <summary>
        /// Sets the initial cell pool size (ItemsPerRow times this) and the initial row count (this
        /// plus one).
        /// </summary>
        private const int MaxVisibleRows = 5;
        /// <summary>
        /// Row views in shelf order; index i sits behind table row i, and ConfigureShelves always
        /// leaves one more row than there are shelves.
        /// </summary>
        private readonly List<IChefPantryRowView> _rows = new List<IChefPantryRowView>();
        private readonly IUiFactory _uiFactory;
        private readonly float _rowPositionOffset;
        private readonly ContainerNode _rootNode;
        private readonly float _ingredientsNodeOffset;
        private readonly TableNode _ingredientsTable;
        private string _rowsTemplatePath;
        private string _ingredientTemplatePath;
        private Scaler _scaler;

        /// <summary>
        /// Only the first row carries the expiring-ingredients timer, so every timer call goes to
        /// row 0.
        /// </summary>
        private IChefPantryRowView ShelfWithTimer => _rows[0];

        public ChefPantryTableComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
            _rootNode = rootNode;

            var itemContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_container");
            var itemBounds = rootNode.FindByIdAndVerify<AbstractNode>("item_bounds").BoundingRect;

            // Integer division gives the number of whole cells that fit across, e.g. a width of
            // 700 with 160-wide items gives 4.
            ItemsPerRow = itemContainer.BoundingRect.Width / itemBounds.Width;

            var scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            var ingredientsTable = new TableNode(rootNode.Game, null)
            {
                BoundingRect = itemContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.HugContent,
                DefaultRowResizeMode = ResizeMode.HugContent,
                DefaultColumnWidth = itemBounds.Width,
                DefaultRowHeight = itemBounds.Height,
                VerticalBar = scrollBar,
                SizeMode = SizeMode.Vertical
            };

            _ingredientsTable = ingredientsTable;
            scrollBar.Dragging += OnDragging;
            var behaviour = new BounceableScrollBehavior(_ingredientsTable.FramePulse);
            behaviour.ChangePosition += OnChangePosition;
            _ingredientsTable.ScrollBehaviour = behaviour;
            itemContainer.AddChild(_ingredientsTable);

            // Vertical offset of the shelf control; CreateNewRow adds it to every row's position,
            // and SetData adds half of it to the content height.
            _rowPositionOffset = rootNode.FindByIdAndVerify<AbstractNode>("shelf_ctrl").TransformModel.PositionY;
            _ingredientsNodeOffset = rootNode.FindByIdAndVerify<AbstractNode>("ingredients_node").TransformModel.PositionY;

            // Called once here so the viewport is sized before the first layout, then again on
            // every later display-mode change. This reaches the virtual CreateScaler during
            // construction.
            OnDisplayModeChanged(_ingredientsTable.Game.GameView.CurrentDisplayMode);
            _ingredientsTable.Game.GameView.DisplayModeChange += OnDisplayModeChanged;
        }

        protected Scaler Scaler => _scaler ?? (_scaler = CreateScaler());

        public int ItemsPerRow { get; }

        public void SetData(ChefPantryTableViewModel tableViewModel)
        {
            // Needs _rows[0] to exist, which InitializeTemplates guarantees.
            ShelfWithTimer.SetTimerLine(tableViewModel.ExpiringIngredientsCount);
            // Shelves are configured before the data model is assigned, so any rows added for new
            // shelves exist when HandleVisibleRows runs.
            ConfigureShelves(tableViewModel);

            _ingredientsTable.DataModel = tableViewModel;
            HandleVisibleRows();

            // The cast binds before the division, so integer division applies: an offset of 45.7
            // adds 22 to the height.
            _ingredientsTable.ContentSize = new Size(_ingredientsTable.ContentSize.Width,
                _ingredientsTable.ContentSize.Height + (int) _rowPositionOffset / 2);
        }

        public void InitializeTemplates(string rowsTemplatePath, string ingredientTemplatePath)
        {
            _rowsTemplatePath = rowsTemplatePath;
            _ingredientTemplatePath = ingredientTemplatePath;

            var initialPoolCount = ItemsPerRow * MaxVisibleRows;
            CreateIngredientsBinding(initialPoolCount);

            CreateInitialRows(MaxVisibleRows + 1);
        }

        public void SetShelfTimerValue(string timerValue)
        {
            ShelfWithTimer.SetTimerText(timerValue);
        }

        public void SetShelfTimerExpired()
        {
            ShelfWithTimer.SetShelfTimerExpired();
        }

        public void OnDragging(float position)
        {
            HandleVisibleRows();
        }

        public void HandleVisibleRows()
        {
            var visibleIndexes = _ingredientsTable.VisibleIndexes();

            if (visibleIndexes.Count == 0)
            {
                return;
            }

            // One row before the first visible one is kept shown. If table rows 2 to 5 are
            // visible, row views 1 to 5 stay shown.
            var firstVisibleRowIndex = visibleIndexes.First().Index.Row - 1;
            var lastVisibleRowIndex = visibleIndexes.Last().Index.Row;

            // The loop skips the last row view; the lines below handle it on its own.
            for (var i = 0; i < _rows.Count - 1; i++)
            {
                var isInvisible = i < firstVisibleRowIndex || i > lastVisibleRowIndex;
                _rows[i].Content.Hidden = isInvisible;
            }

            // The final spare row shows only once the last visible row reaches the second-to-last
            // row view. With 7 row views it shows when the last visible row is 5 or more.
            var isLastRowInvisible = lastVisibleRowIndex < _rows.Count - 2;
            _rows.Last().Content.Hidden = isLastRowInvisible;
        }

        /// <summary>
        /// Only detaches the display-mode handler; the scroll bar and scroll behaviour
        /// subscriptions made in the constructor are left as they are.
        /// </summary>
        public void Dispose()
        {
            _ingredientsTable.Game.GameView.DisplayModeChange -= OnDisplayModeChanged;
        }

        /// <summary>
        /// Virtual and created lazily through the Scaler property on first use; an override runs
        /// before a derived constructor's body, because the base constructor already needs the
        /// scaler.
        /// </summary>
        protected virtual Scaler CreateScaler()
        {
            return new Scaler(new[] {.75f, 1}, new[] {4f / 3, 1334f / 750});
        }

        private void CreateInitialRows(int count)
        {
            for (var i = 0; i < count; i++)
            {
                _rows.Add(CreateNewRow(i));
            }
        }

        private void OnDisplayModeChanged(DisplayMode displayMode)
        {
            // Viewport height is the root height divided by the scale, minus the ingredients
            // node's own offset. Touches outside that area are not taken by the table.
            var scale = Scaler.CalculateScale(displayMode.Width, displayMode.Height);
            _ingredientsTable.ViewportSize = new Size(_ingredientsTable.ViewportSize.Width,
                (int) (_rootNode.BoundingRect.Height / scale - _ingredientsNodeOffset));
            _ingredientsTable.TouchableArea = new Rectangle(_ingredientsTable.ViewportSize);

            var diff = _ingredientsTable.ContentSize.Height - _ingredientsTable.ViewportSize.Height;

            // When the viewport grows, any scroll offset past the new maximum (content height
            // minus viewport height) is clamped to it. The offset is left alone when the content
            // fits entirely.
            if (_ingredientsTable.ContentOffset.Y > diff && diff > 0)
            {
                _ingredientsTable.ContentOffset = new Vector2D(0, diff);
            }
        }

        private void OnChangePosition(Vector2D position)
        {
            HandleVisibleRows();
        }

        private void ConfigureShelves(ChefPantryTableViewModel pantryTableModel)
        {
            for (var i = 0; i < pantryTableModel.Shelves.Count; i++)
            {
                // Rows are only appended, one at a time, as i reaches the current row count; rows
                // from earlier, longer data stay in the list.
                if (i == _rows.Count)
                {
                    _rows.Add(CreateNewRow(i));
                }

                var j = i + 1;
                // The last shelf has no successor, so its row's header is not set here.
                if (j < pantryTableModel.Shelves.Count)
                {
                    _rows[i].SetupNextShelfHeader(pantryTableModel.Shelves[j]);
                }
            }

            // Keeps one spare row beyond the shelves, e.g. 4 shelves and 4 rows become 5 rows.
            if (pantryTableModel.Shelves.Count == _rows.Count)
            {
                _rows.Add(CreateNewRow(_rows.Count));
            }
        }

        private IChefPantryRowView CreateNewRow(int rowPosition)
        {
            var ui = _uiFactory.Create<IChefPantryRowView>(_rowsTemplatePath);
            var node = ui.Content;
            // The table takes ownership of the row view as well as adding its node as content.
            _ingredientsTable.AddOwnership(ui);
            _ingredientsTable.AddContent(node);
            // Row 0 gets -1, row 1 gets -2 and so on: every row sits below zero and each row's
            // order is below the one before it.
            node.DrawOrder = -1 - rowPosition;
            // Rows are stacked by their own height from the shelf offset: row 2 sits at twice the
            // row height plus the offset.
            node.TransformModel.Position = new Vector2D(0, node.BoundingRect.Height * rowPosition + _rowPositionOffset);
            // Only the first row goes without a shadow.
            ui.DisplayShadow(rowPosition > 0);
            return ui;
        }

        private void CreateIngredientsBinding(int initialPoolCount)
        {
            // Maps ChefIngredientPantryViewModel cells to ChefIngredientPantryView instances made
            // from the ingredient template, starting with the pre-sized pool.
            _ingredientsTable.Binding = new TableNodeBindingBuilder()
                .Add<ChefIngredientPantryViewModel, ChefIngredientPantryView>(
                    () => _uiFactory.Create<ChefIngredientPantryView>(_ingredientTemplatePath), initialPoolCount)
                .Build();
        }
    }
}
