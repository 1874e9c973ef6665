/*
 * Shows the special dish's ingredients on the banner. An info button switches the banner to an
 * ingredients view and a back button returns to the dish. Each ingredient container found by index
 * has its own dynamic view component. The ingredient views are loaded, given their data and moved
 * into the containers' layers each time the ingredients are set or shown. The extracted layers and
 * loaded views are released when the list is rebuilt, when the back button is used and when the
 * component is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets.Components;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish
{
    internal class ChefSpecialDishBannerIngredientsComponent : IChefSpecialDishBannerIngredientsComponent, IDisposable
    {
        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action InfoButtonClicked = () => { };

        private readonly IControlComponentHolder _mainStates;
        private readonly IControlComponentHolder _ingredientsStates;
        private readonly ContainerNode[] _ingredientsContainers;
        private readonly List<IDisposable> _dishIngredientLayersDisposables;
        private readonly List<IDynamicViewComponent<IChefMainMenuDishIngredientView>> _dishIngredientComponents;
        private ChefIngredientKitchenViewModel[] _ingredientModels;

        public ChefSpecialDishBannerIngredientsComponent(ContainerNode rootNode, IDishIngredientComponentFactory componentsFactory)
        {
            _mainStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("main_states");
            _ingredientsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ingredients_states");
            // Containers named with an increasing index starting at 0; their count limits how many
            // ingredients can be shown.
            _ingredientsContainers = rootNode.FindByIndexFormat<ContainerNode>("ingredient_container_{0}", 0).ToArray();

            BtnInfoClickListener(rootNode);
            BtnInfoBackClickListener(rootNode);

            // Holds one layer-extraction handle per shown ingredient, released by
            // ClearIngredients.
            _dishIngredientLayersDisposables = new List<IDisposable>(_ingredientsContainers.Length);
            // One dynamic component per container, in the same index order, so ingredient i uses
            // container i and component i.
            _dishIngredientComponents = new List<IDynamicViewComponent<IChefMainMenuDishIngredientView>>(
                _ingredientsContainers.Select(componentsFactory.CreateDishIngredientDynamicComponent));
        }

        public void SetIngredients(ChefIngredientKitchenViewModel[] ingredientModels)
        {
            // The models are kept so OnInfoClicked can rebuild the views after the back button has
            // cleared them.
            _ingredientModels = ingredientModels;
            SetIngredientsInternal();
        }

        public void Dispose()
        {
            // Layers are released before the components themselves are disposed.
            ClearIngredients();
            _dishIngredientComponents.DisposeAll();
        }

        private void SetIngredientsInternal()
        {
            ClearIngredients();
            // The state name carries the ingredient count: three models give "ingredients_3". The
            // count must not exceed the number of containers, or the indexing below fails.
            _ingredientsStates.ToState(_ingredientsViewStatePrefix + _ingredientModels.Length);

            for (var i = 0; i < _ingredientModels.Length; i++)
            {
                // Filled only when the load callback runs. The wrapper added below disposes
                // whatever is there at clear time, so a view that has not loaded yet leaves
                // nothing to release.
                IDisposable extractLayersDisposable = null;
                // Per-iteration locals so each callback captures its own model and container
                // instead of the loop variable.
                var viewModel = _ingredientModels[i];
                var container = _ingredientsContainers[i];

                _dishIngredientComponents[i].BeginLoad(view =>
                {
                    view.SetData(viewModel);
                    extractLayersDisposable = view.ExtractLayers(container.Parent as ContainerNode, container);
                });

                // Added right away, not in the callback, so clearing also covers loads that are
                // still pending.
                _dishIngredientLayersDisposables.Add(new Disposable(() => extractLayersDisposable.DisposeIfNotNull()));
            }
        }

        private void ClearIngredients()
        {
            // The list is emptied after disposal so handles are not disposed twice on the next
            // clear.
            _dishIngredientLayersDisposables.DisposeAll();
            _dishIngredientLayersDisposables.Clear();
            _dishIngredientComponents.ForEach(component => component.Unload());
        }

        private void OnInfoClicked()
        {
            InfoButtonClicked();
            // Rebuilt on each info click because the back button unloads everything; this relies
            // on SetIngredients having been called first.
            SetIngredientsInternal();
            _mainStates.ToState("show_ingredients");
            _ingredientsShown = true;
        }

        private void OnInfoBackClicked()
        {
            _mainStates.ToState("show_dish");
            ClearIngredients();
            _ingredientsShown = false;
        }

        private void BtnInfoClickListener(ContainerNode rootNode)
        {
            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_info");
            infoButton.Clicked += OnInfoClicked;
        }

        private void BtnInfoBackClickListener(ContainerNode rootNode)
        {
            var buttonBack = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_info_back");
            buttonBack.Clicked += OnInfoBackClicked;
        }

        private bool _ingredientsShown = false;

        private const string _ingredientsViewStatePrefix = "ingredients_";
    }
}
