/*
 * Puts summary views of collected ingredients into a fixed set of indexed card placeholders and
 * plays their reveal state and animations. Initialize must come first: it creates one view for
 * each card to show, capped at the placeholder count. Update then binds the first models to those
 * views and adds them to the placeholders. ShowAsync and AnimateAsync work from the count and
 * models that those two calls leave.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsFromChestSummaryComponent : IChefCollectIngredientsFromChestSummaryComponent
    {
        public event Action<ChefPickedIngredientModel> IngredientClicked = _ => { };

        private readonly IUiFactory _uiFactory;
        private readonly Dictionary<int, ContainerNode> _ingredientPlaceholders;
        private readonly List<IChefIngredientSummaryView> _ingredientViews;
        private readonly IControlComponentHolder _ingredientStates;
        private int _shownIngredientsCount;
        private IReadOnlyList<ChefIngredientCollectedViewModel> _ingredientModels;

        public ChefCollectIngredientsFromChestSummaryComponent(ContainerNode rootNode, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
            _ingredientPlaceholders = rootNode.FindIndexed<ContainerNode>("card");
            _ingredientStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cards");
            _ingredientViews = new List<IChefIngredientSummaryView>();
        }

        public void Update(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients)
        {
            // Taking at most the shown count keeps i within the views made by Initialize; with
            // fewer models than views, the extra views stay unbound.
            _ingredientModels = ingredients.Take(_shownIngredientsCount).ToList();
            BB.Utils.EnumerableExtensions.ForEach(_ingredientModels, (model, i) =>
            {
                _ingredientViews[i].Setup(_ingredientModels[i]);
                _ingredientPlaceholders[i].AddChild(_ingredientViews[i]);
            });
        }

        public Task ShowAsync()
        {
            // The state name encodes how many cards show, e.g. card_3 for three.
            return _ingredientStates.ToStateAsync($"card_{_shownIngredientsCount}");
        }

        public void Initialize(string ingredientsTemplatePath, int totalIngredientsCount)
        {
            // Example: 7 ingredients and 5 card placeholders show 5 cards; 3 ingredients show 3.
            _shownIngredientsCount = Math.Min(totalIngredientsCount, _ingredientPlaceholders.Count);
            for (var i = 0; i < _shownIngredientsCount; i++)
            {
                _ingredientViews.Add(_uiFactory.Create<IChefIngredientSummaryView>(ingredientsTemplatePath));
            }
        }

        public Task AnimateAsync()
        {
            // Reads the models kept by the last Update, so it needs Update to have run.
            return Task.WhenAll(_ingredientModels.Select((model, i) =>
            {
                return _ingredientViews[i].PlayAnimationsAsync(model.Model.Rarity, model.Model.IsSpecial);
            }));
        }
    }
}
