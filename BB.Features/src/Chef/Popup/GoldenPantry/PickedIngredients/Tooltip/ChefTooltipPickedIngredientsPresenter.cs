/*
 * Connects picked-ingredient events to a tooltip component built on the given node. SetupView must
 * run before any other method, because they all use the component it creates. Every async method
 * finishes synchronously and returns a completed task.
 */
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.Tooltip
{
    internal class ChefTooltipPickedIngredientsPresenter : IChefPickedIngredientsPresenter
    {
        private readonly Func<ContainerNode, IChefPickedIngredientsTooltipComponent> _tooltipComponentFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private IChefPickedIngredientsTooltipComponent _tooltipComponent;

        public ChefTooltipPickedIngredientsPresenter(
            Func<ContainerNode, IChefPickedIngredientsTooltipComponent> tooltipComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession)
        {
            _tooltipComponentFactory = tooltipComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
        }

        public void SetupView(ContainerNode node)
        {
            // The template path depends on the session id and the golden pantry tooltip template
            // type.
            _tooltipComponent = _tooltipComponentFactory.Invoke(node);
            _tooltipComponent.InitializeTemplate(_chefResourcesPathResolver
                .GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.GoldenPantryTooltip));
        }

        public Task ChangeIngredientCountAsync(PickedIngredientModel pickedIngredient)
        {
            // A count change only refreshes the bound views and does not rebuild the table. The
            // argument is ignored.
            _tooltipComponent.UpdateIngredients();
            return Task.CompletedTask;
        }

        public Task AddIngredientAsync(PickedIngredientModel pickedIngredient)
        {
            // The medium-size image path is resolved once, when the ingredient is added, and
            // stored in its view model.
            _tooltipComponent.AddIngredient(pickedIngredient, _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, pickedIngredient.Ingredient.Id, ChefResourceSize.Medium));
            return Task.CompletedTask;
        }

        public Task RemoveIngredientAsync(PickedIngredientModel pickedIngredient)
        {
            _tooltipComponent.RemoveIngredient(pickedIngredient);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            // Disposes the component that SetupView created.
            _tooltipComponent.Dispose();
        }
    }
}
