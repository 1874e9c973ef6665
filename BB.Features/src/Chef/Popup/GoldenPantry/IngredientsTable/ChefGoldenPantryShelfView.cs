/*
 * Draws one shelf row of the pantry table as a fixed set of ingredient slots plus a scroll
 * progress bar. The slot count comes from the shelf container's width divided by one item's width.
 * WithIngredientTemplatePath must run before SetData, because it creates the slot views, adds
 * their layers to the shelf container and spaces them one item width apart. SetData fills the
 * first slots with the model's ingredients and hides the rest. ChefGoldenPantryTableComponent
 * creates these views through its table binding and sets their progress from the shelf's position
 * on screen.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.IngredientsTable
{
    internal class ChefGoldenPantryShelfView : UiControl, IDataView<ChefGoldenPantryShelfTableModel>, IScrollItem
    {
        private readonly IUiFactory _uiFactory;
        private readonly ContainerNode _shelfContainer;
        private readonly int _ingredientViewWidth;
        private readonly int _ingredientViewsCount;
        private readonly ChefGoldenPantryIngredientView[] _ingredientViews;
        private readonly ProgressBarNode _scrollProgress;
        /// <summary>
        /// Number of ingredients in the last bound model; TryGetIngredientView uses it so hidden
        /// slots are not handed out.
        /// </summary>
        private int _currentIngredientsCount;

        public ChefGoldenPantryShelfView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;
            Views = new[] {rootNode};

            _shelfContainer = rootNode.FindByIdAndVerify<ContainerNode>("shelf_ing");

            _ingredientViewWidth = rootNode.FindByIdAndVerify<AbstractNode>("item_bounds").BoundingRect.Width;
            // Rounded ratio of the two widths, e.g. a 500-wide container with 120-wide items gives
            // 4.17, rounded to 4 slots.
            _ingredientViewsCount =
                MathHelper.Round((float) _shelfContainer.BoundingRect.Width / _ingredientViewWidth);

            // The slots stay null until WithIngredientTemplatePath fills them.
            _ingredientViews = new ChefGoldenPantryIngredientView[_ingredientViewsCount];

            _scrollProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("scroll_pb");
            // The bar's range is 0 to 100 to match the percent values from SetScrollProgress.
            _scrollProgress.Numeric.SetValues(0, 0, 100);
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => Content.BoundingRect.Size();

        public float PositionY => Content.TransformModel.PositionY;

        public void SetData(ChefGoldenPantryShelfTableModel model, int tag = 0)
        {
            _currentIngredientsCount = model.Ingredients.Count;

            // Ingredients beyond the slot count are not shown; slots beyond the ingredient count
            // are hidden so a reused shelf does not show stale items.
            for (var i = 0; i < _ingredientViewsCount; i++)
            {
                if (i < _currentIngredientsCount)
                {
                    _ingredientViews[i].SetData(model.Ingredients[i]);
                    _ingredientViews[i].Show();
                }
                else
                {
                    _ingredientViews[i].Hide();
                }
            }
        }

        public void SetScrollProgress(float progressPercent)
        {
            _scrollProgress.Numeric.Value = progressPercent;
        }

        public ChefGoldenPantryShelfView WithIngredientTemplatePath(string ingredientTemplatePath)
        {
            for (var i = 0; i < _ingredientViewsCount; i++)
            {
                _ingredientViews[i] =
                    _uiFactory.Create<ChefGoldenPantryIngredientView>(ingredientTemplatePath, true);
                // The ingredient's layers go straight into the shelf container, so they are drawn
                // as part of this shelf.
                _ingredientViews[i].Views.ForEach(v => _shelfContainer.AddChild((AbstractNode) v));
                // Slot i sits at i times the item width, e.g. slot 2 with 120-wide items is at X
                // 240.
                _ingredientViews[i].SetPositionX(_ingredientViewWidth * i);
            }

            return this;
        }

        public bool TryGetIngredientView(Index index, out ChefGoldenPantryIngredientView view)
        {
            // Only the column is checked, against the count of shown ingredients.
            if (index.Column < _currentIngredientsCount)
            {
                view = _ingredientViews[index.Column];
                return true;
            }

            view = null;

            return false;
        }

        protected override void OnDispose()
        {
            foreach (var view in _ingredientViews)
            {
                // Layers are detached from the shelf container before each slot view disposes its
                // own resources.
                view.Views.ForEach(v => _shelfContainer.RemoveChild((AbstractNode) v));
                view.Dispose();
            }
        }
    }
}
