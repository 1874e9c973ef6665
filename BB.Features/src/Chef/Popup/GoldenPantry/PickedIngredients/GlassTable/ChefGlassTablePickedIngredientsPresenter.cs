/*
 * Presents the golden pantry's glass table of picked ingredients. SetupView creates the table
 * component for a scene node, loads its template for the current chef session, publishes it
 * through the views informer and forwards its click and scroll events. Add and remove block
 * ingredient input while their animation runs, and signal this through blocked and unblocked
 * aggregator events. A click on a table ingredient asks the picked-ingredients manager to lower
 * that ingredient's amount. SetupView must run before any other member, because each one uses the
 * component it creates, and Dispose undoes its subscriptions and registration.
 */
using System;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne.Models;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable
{
    internal class ChefGlassTablePickedIngredientsPresenter : IChefGlassTablePickedIngredientsPresenter
    {
        /// <summary>
        /// Builds the table component for the node given to SetupView.
        /// </summary>
        private readonly Func<ContainerNode, IChefGlassTableComponent> _glassTableComponentFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IGoldenPantryViewsInformer _goldenPantryViewsInformer;
        private readonly IChefGoldenPantryPickedIngredientsManager _ingredientsManager;
        private readonly ChefEventAggregator _chefEventAggregator;

        /// <summary>
        /// Null until SetupView runs; every other member dereferences it.
        /// </summary>
        private IChefGlassTableComponent _glassTableComponent;

        public ChefGlassTablePickedIngredientsPresenter(
            Func<ContainerNode, IChefGlassTableComponent> glassTableComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IGoldenPantryViewsInformer goldenPantryViewsInformer,
            IChefGoldenPantryPickedIngredientsManager ingredientsManager,
            ChefEventAggregator chefEventAggregator)
        {
            _glassTableComponentFactory = glassTableComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _goldenPantryViewsInformer = goldenPantryViewsInformer;
            _ingredientsManager = ingredientsManager;
            _chefEventAggregator = chefEventAggregator;
        }

        public void SetupView(ContainerNode node)
        {
            _glassTableComponent = _glassTableComponentFactory.Invoke(node);
            _glassTableComponent.InitializeTemplate(
                _chefResourcesPathResolver.GetIngredientTemplatePath(
                    _chefSession.Id,
                    ChefIngredientTemplateType.GlassTable
                )
            );

            // Registering the component lets other golden pantry code reach the table. Dispose
            // sets it back to null.
            _goldenPantryViewsInformer.GlassTable = _glassTableComponent;
            _glassTableComponent.IngredientClicked += OnIngredientClicked;
            _glassTableComponent.ScrollStarted += OnScrollStarted;
            _glassTableComponent.ScrollFinished += OnScrollFinished;
        }

        public Task ChangeIngredientCountAsync(PickedIngredientModel pickedIngredient)
        {
            // Unlike add and remove, count changes are not wrapped in BlockIngredients.
            return _glassTableComponent.ChangeIngredientCountAsync(pickedIngredient);
        }

        public async Task AddIngredientAsync(PickedIngredientModel pickedIngredient)
        {
            // Input stays blocked until the add animation ends. The using block unblocks it even
            // if the await throws.
            using (BlockIngredients())
            {
                // Resolves this ingredient's image at medium size for the current chef session.
                string imagePath = _chefResourcesPathResolver.GetIngredientImagePath(
                    _chefSession.Id,
                    pickedIngredient.Ingredient.Id,
                    ChefResourceSize.Medium
                );
                await _glassTableComponent.AddIngredientAsync(pickedIngredient, imagePath);
            }
        }

        public async Task RemoveIngredientAsync(PickedIngredientModel pickedIngredient)
        {
            using (BlockIngredients())
            {
                await _glassTableComponent.RemoveIngredientAsync(pickedIngredient);
            }
        }

        public IReadOnlyList<(TransformModel, string)> GetFlyingIngredientsData()
        {
            return _glassTableComponent.GetFlyingIngredientsData();
        }

        public Task AnimateIngredientsBeforeFlyingAsync()
        {
            return _glassTableComponent.AnimateIngredientsBeforeFlyingAsync();
        }

        public Task AnimateIngredientsCheckoutRollbackAsync()
        {
            return _glassTableComponent.AnimateIngredientsCheckoutRollbackAsync();
        }

        public void Dispose()
        {
            // Handlers are detached and the informer is cleared before the component is disposed.
            _glassTableComponent.IngredientClicked -= OnIngredientClicked;
            _glassTableComponent.ScrollStarted -= OnScrollStarted;
            _glassTableComponent.ScrollFinished -= OnScrollFinished;
            _goldenPantryViewsInformer.GlassTable = null;
            _glassTableComponent.Dispose();
        }

        /// <summary>
        /// Raises GoldenPantryIngredientsBlocked and switches off table events. The returned handle
        /// undoes both when disposed, raising the unblocked event before it switches table events
        /// back on.
        /// </summary>
        private IDisposable BlockIngredients()
        {
            _chefEventAggregator.GoldenPantryIngredientsBlocked.Raise();
            _glassTableComponent.BlockTableEvents(true);
            return new DisposableSource(
                () =>
                {
                    _chefEventAggregator.GoldenPantryIngredientsUnblocked.Raise();
                    _glassTableComponent.BlockTableEvents(false);
                }
            );
        }

        private void OnIngredientClicked(PickedIngredientModel pickedIngredient)
        {
            // Only lowers the amount in the manager; the table is not changed here.
            _ingredientsManager.DecreaseIngredientAmount(pickedIngredient.Ingredient);
        }

        private void OnScrollStarted()
        {
            // Scroll start and finish are passed on to the aggregator unchanged.
            _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollStarted.Raise();
        }

        private void OnScrollFinished()
        {
            _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollFinished.Raise();
        }
    }
}
