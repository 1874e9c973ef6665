/*
 * Shows collected ingredients in a scrollable table sized from sample nodes under a root node. The
 * constructor measures a sample item to find how many items fit in a row, builds a TableNode over
 * the container with a scroll bar and bounce scrolling, and adds it. InitializeTemplates sets up a
 * pooled item view binding, and SetData fills the table model left to right, top to bottom.
 * PlayIngredientsAnimationAsync animates only visible items, and item clicks are forwarded through
 * IngredientClicked.
 */
using BB.Assets;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne.Scene;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsFromChestSummaryTableComponent : IChefCollectIngredientsFromChestSummaryTableComponent
    {
        public event Action<ChefPickedIngredientModel> IngredientClicked = _ => { };

        /// <summary>
        /// The initial view pool covers one row more than this, i.e. 4 rows.
        /// </summary>
        private const int MaxVisibleRows = 3;

        private readonly IUiFactory _uiFactory;
        private readonly TableNode _ingredientsTable;
        private readonly int _itemsPerRow;
        private readonly Vector2D _itemScaleVector;
        private SimpleTableModel<ChefIngredientCollectedViewModel> _ingredientsTableDataModel;

        public ChefCollectIngredientsFromChestSummaryTableComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;

            var ingredientsContainer = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_container");
            var ingredientsSampleNode = rootNode.FindByIdAndVerify<AbstractNode>("ingredient_size");
            var itemRect = ingredientsSampleNode.BoundingRect;
            _itemScaleVector = ingredientsSampleNode.TransformModel.Scale;
            // Items per row are the container width over the scaled item width, truncated; e.g.
            // width 600, item 100 at scale 1.2 gives 600 / 120 = 5.
            _itemsPerRow = (int)(ingredientsContainer.BoundingRect.Width / (itemRect.Width * _itemScaleVector.X));
            var scrollView = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            var scrollWithHideModeState = rootNode.FindByIdAndVerify<AbstractNode>("scroll_bar_mc");

            // Scroll bar visibility is driven through the scroll_bar_mc node.
            scrollView.HideBehavior = new VisibilityScrollBarHideBehavior(scrollWithHideModeState);

            var table = new TableNode(rootNode.Game, null, 0)
            {
                BoundingRect = ingredientsContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.Percent,
                DefaultRowResizeMode = ResizeMode.Percent,
                DefaultColumnWidth = itemRect.Width,
                DefaultRowHeight = itemRect.Height,
                VerticalBar = scrollView
            };
            _ingredientsTable = table;
            _ingredientsTable.ScrollBehaviour = new BounceableScrollBehavior(_ingredientsTable.FramePulse);

            // Scrolling steps by one sample item height; the returned disposable is handed to the
            // table through AddOwnership rather than kept in a field.
            IDisposable scrollSetup = _ingredientsTable.SetupFixedWindowScrollBehaviour(ScrollMode.Window, ingredientsSampleNode.BoundingRect.Height);
            _ingredientsTable.AddOwnership(scrollSetup);
            ingredientsContainer.AddChild(_ingredientsTable);
        }

        public void SetData(ChefIngredientCollectedViewModel[] ingredients)
        {
            // Rows round up so a partial last row fits; e.g. 11 items at 5 per row give 3 rows,
            // the last holding 1. An empty array gives 0 rows.
            var rows = (int)Math.Ceiling((double)ingredients.Length / _itemsPerRow);
            _ingredientsTableDataModel = new SimpleTableModel<ChefIngredientCollectedViewModel>(rows, _itemsPerRow, ingredients, TableFillType.LeftToRightTopToBottom);
            _ingredientsTable.DataModel = _ingredientsTableDataModel;

        }
        public void InitializeTemplates(string ingredientTemplatePath, int count)
        {
            // The pool is capped at four rows of items; e.g. 5 per row and 30 items give 20 views,
            // 8 items give 8.
            CreateIngredientsBinding(ingredientTemplatePath, Math.Min(count, _itemsPerRow * (MaxVisibleRows + 1)));
        }

        public Task PlayIngredientsAnimationAsync()
        {
            var animationTasks = new List<Task>();

            // Only pairs that are currently visible are animated; a pair missing its view or its
            // model is skipped.
            foreach ((var itemView, var model) in _ingredientsTable.GetVisibleViewModelPairs<ChefIngredientCollectedTableItemView, ChefIngredientCollectedViewModel>())
            {
                if (itemView != null && model != null)
                {
                    animationTasks.Add(itemView.PlayAnimationsAsync(model.Model.Rarity, model.Model.IsSpecial));
                }
            }

            return Task.WhenAll(animationTasks);
        }

        private void CreateIngredientsBinding(string templatePath, int initialPoolSize)
        {
            _ingredientsTable.Binding = new TableNodeBindingBuilder().Add<ChefIngredientCollectedViewModel, ChefIngredientCollectedTableItemView>(() =>
                    {
                        // Each pooled view subscribes once, when it is created, so reusing a view
                        // adds no extra handler.
                        var item = _uiFactory.Create<IChefIngredientCollectedTableItemView>(templatePath);
                        item.IngredientClicked += OnIngredientClicked;
                        item.Prepare(_itemScaleVector);

                        return item;
                    }, initialPoolSize)
                .Build();
        }

        private void OnIngredientClicked(ChefPickedIngredientModel model)
        {
            // Forwards the clicked model unchanged to subscribers.
            IngredientClicked(model);
        }
    }
}
