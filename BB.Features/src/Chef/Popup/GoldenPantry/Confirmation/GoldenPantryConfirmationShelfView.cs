/*
 * Shows one shelf of up to four ingredient views inside the shelf's root node and centers however
 * many are filled. WithIngredientTemplatePath creates and places the four views and has to run
 * before SetData. SetData then fills, shows and positions the used views and hides the rest.
 * OnDispose detaches and disposes the views, and PositionY gives the table's scroll code the
 * shelf's vertical position.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal class GoldenPantryConfirmationShelfView : UiControl,
        IDataView<GoldenPantryConfirmationShelfTableModel>,
        IScrollItem
    {
        private const int IngredientViewsCount = 4;

        private readonly IUiFactory _uiFactory;
        private readonly ContainerNode _shelfContainer;

        private readonly int _ingredientViewWidth;

        private readonly IGoldenPantryConfirmPicksIngredientView[] _ingredientViews;

        private int _currentIngredientsCount;

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => Content.BoundingRect.Size();
        public float PositionY => Content.TransformModel.PositionY;

        public GoldenPantryConfirmationShelfView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _uiFactory = uiFactory;

            Views = new[] {rootNode};

            _shelfContainer = rootNode;
            // Each slot is a quarter of the shelf width, rounded; a 400-wide shelf gives 100.
            _ingredientViewWidth = MathHelper.Round(_shelfContainer.BoundingRect.Width / (float) IngredientViewsCount);
            _ingredientViews = new IGoldenPantryConfirmPicksIngredientView[IngredientViewsCount];
        }

        public void SetData(GoldenPantryConfirmationShelfTableModel model, int tag = 0)
        {
            // Only the first four ingredients get a view, so any beyond that are not shown.
            _currentIngredientsCount = model.Ingredients.Count;
            
            for (int i = 0; i < IngredientViewsCount; i++)
            {
                if (i < _currentIngredientsCount)
                {
                    _ingredientViews[i].SetData(model.Ingredients[i]);
                    _ingredientViews[i].Show();

                    // Empty slots are split evenly on both sides. With 100-wide slots and 2
                    // ingredients, 2 slots are empty, the shift is 100, and the views land at 100
                    // and 200.
                    var overhangItemsCount = IngredientViewsCount - _currentIngredientsCount;
                    var ingredientsCenterAlignment = (int) (_ingredientViewWidth * overhangItemsCount / 2f);

                    _ingredientViews[i].SetPositionX(i * _ingredientViewWidth + ingredientsCenterAlignment);
                }
                else
                {
                    _ingredientViews[i].Hide();
                }
            }
        }

        public GoldenPantryConfirmationShelfView WithIngredientTemplatePath(string ingredientTemplatePath)
        {
            for (int i = 0; i < IngredientViewsCount; i++)
            {
                _ingredientViews[i] = _uiFactory.Create<IGoldenPantryConfirmPicksIngredientView>(ingredientTemplatePath);
                _ingredientViews[i].Views.ForEach(v => _shelfContainer.AddChild((AbstractNode) v));
                // These start left-aligned, and SetData recenters them for the actual count.
                _ingredientViews[i].SetPositionX(_ingredientViewWidth * i); 
            }

            return this;
        }

        protected override void OnDispose()
        {
            // Each child node is removed from the shelf before it is disposed, and then the
            // ingredient view itself is disposed.
            foreach (var ingredientView in _ingredientViews)
            {
                ingredientView.Views.ForEach(v =>
                {
                    _shelfContainer.RemoveChild((AbstractNode) v);
                    v.Dispose();
                });
                ingredientView.Dispose();
            }
        }
    }
}
