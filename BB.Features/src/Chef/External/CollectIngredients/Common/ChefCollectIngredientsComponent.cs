/*
 * Manages a reusable pool of ingredient card views built from one template and shows a given list
 * of ingredient models on them. CreateIngredientTemplates must run first to fill the pool, and
 * ShowAsync must run before either PlayTemplateAnimations method, since those read the models
 * ShowAsync stores. ShowAsync binds the first N views to the N models, moves each bound view's
 * layers into a shared layers container, and drives the "cards" control to a state named after N.
 * HideAsync hides every view, releases the layer handles and returns the control to "reset", so
 * the pool can be shown again.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal class ChefCollectIngredientsComponent : IChefCollectIngredientsComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// The pool is sized by CreateIngredientTemplates and is never shrunk; index i of this list
        /// pairs with model i of _ingredientModels.
        /// </summary>
        private readonly List<IChefIngredientCollectedView> _ingredientViews;
        /// <summary>
        /// Holds one handle per bound view from ExtractLayersTo, kept until ResetAsync or Dispose
        /// releases them.
        /// </summary>
        private readonly List<IDisposable> _ingredientViewDisposables;
        private readonly IControlComponentHolder _ingredientAnimationControl;
        private readonly ContainerNode _layersContainer;

        /// <summary>
        /// Set only by ShowAsync and null before the first call, so every method that reads it
        /// depends on ShowAsync having run.
        /// </summary>
        private IReadOnlyList<ChefIngredientCollectedViewModel> _ingredientModels;

        public ChefCollectIngredientsComponent([NotNull] ContainerNode rootNode,
            [NotNull] IUiFactory uiFactory)
        {
            _rootNode = rootNode;
            _uiFactory = uiFactory;
            _ingredientAnimationControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("cards");
            _layersContainer = rootNode.FindByIdAndVerify<ContainerNode>("layers_placeholder");
            _ingredientViews = new List<IChefIngredientCollectedView>();
            _ingredientViewDisposables = new List<IDisposable>();
        }

        public void CreateIngredientTemplates(string templatePath, int count)
        {
            for (var i = 0; i < count; i++)
            {
                _ingredientViews.Add(_uiFactory.Create<IChefIngredientCollectedView>(templatePath, true));
            }
        }

        public Task ShowAsync(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients,
            CancellationToken fastModeToken = default(CancellationToken))
        {
            _ingredientModels = ingredients;
            Setup();

            // The target state encodes how many cards are shown, for example three models give
            // "card_3".
            return _ingredientAnimationControl.ToStateAsync($"card_{_ingredientModels.Count}", fastModeToken);
        }

        public void PlayTemplateAnimations()
        {
            // Indexes the view list by model position, so it expects at least as many views as
            // models.
            for (var i = 0; i < _ingredientModels.Count; i++)
            {
                var ingredient = _ingredientModels[i];
                _ingredientViews[i].PlayAnimations(ingredient.Model.Rarity, ingredient.Model.IsSpecial);
            }
        }

        public Task PlayTemplateAnimationsAsync()
        {
            var tasks = new List<Task>();

            for (var i = 0; i < _ingredientModels.Count; i++)
            {
                var ingredient = _ingredientModels[i];
                tasks.Add(_ingredientViews[i].PlayAnimationsAsync(ingredient.Model.Rarity, ingredient.Model.IsSpecial));
            }

            return Task.WhenAll(tasks);
        }

        public async Task HideAsync()
        {
            await HideTemplatesAsync();
            // Reset runs only after every view has finished hiding, so the layer handles are
            // released and the cards reset once nothing is still animating.
            await ResetAsync();
        }

        public void Dispose()
        {
            // The layer handles are disposed before the views they were taken from.
            _ingredientViewDisposables.DisposeAll();
            _ingredientViews.DisposeAll();
        }

        private void Setup()
        {
            for (var i = 0; i < _ingredientViews.Count; i++)
            {
                var view = _ingredientViews[i];

                // Views beyond the model count are left untouched, so a pool larger than the list
                // simply keeps its extra cards as they were.
                if (i < _ingredientModels.Count)
                {
                    view.Setup(_ingredientModels[i]);
                    view.Active = true;

                    // Looks up the per-slot anchor by position, such as "card0" for the first
                    // model and "card1" for the second.
                    var containerNode = _rootNode.FindById<ContainerNode>($"card{i}");
                    // Passes the slot index and the total count along with the "layer_" prefix,
                    // and keeps the returned handle so ResetAsync can dispose it.
                    var disposable
                        = view.Content.ExtractLayersTo(_layersContainer, containerNode, i, _ingredientModels.Count, "layer_");

                    _ingredientViewDisposables.Add(disposable);
                }
            }
        }

        private Task ResetAsync()
        {
            if (_ingredientViewDisposables.Count > 0)
            {
                // The handles are disposed before the list is cleared so that each one is released
                // once and the next ShowAsync starts from an empty list.
                _ingredientViewDisposables.DisposeAll();
                _ingredientViewDisposables.Clear();
            }

            return _ingredientAnimationControl.ToStateAsync("reset");
        }

        private Task HideTemplatesAsync()
        {
            var tasks = new List<Task>();

            foreach (var view in _ingredientViews)
            {
                tasks.Add(view.HideAsync());
                // Active is cleared right after each hide starts, without waiting for that hide to
                // finish.
                view.Active = false;
            }

            return Task.WhenAll(tasks);
        }
    }
}
