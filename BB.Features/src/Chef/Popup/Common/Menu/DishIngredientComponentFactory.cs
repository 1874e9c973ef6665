/*
 * Builds lazily loaded ingredient view components for menu dishes. The chef id is read from the
 * session once at construction. Each method resolves the template path for that chef and one
 * template type, then wraps the container in a DynamicViewComponent whose loader creates the view
 * from that path asynchronously, passing the component's cancellation token through.
 */
using BB.Assets;
using BB.Assets.Components;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Menu
{
    class DishIngredientComponentFactory : IDishIngredientComponentFactory
    {
        readonly IAsyncUiFactory _asyncUiFactory;
        readonly IChefResourcesPathResolver _pathResolver;

        readonly int _chefId;

        public DishIngredientComponentFactory(ChefSession session, IAsyncUiFactory asyncUiFactory, IChefResourcesPathResolver pathResolver)
        {
            _asyncUiFactory = asyncUiFactory;
            _pathResolver = pathResolver;
            // The id is an int copied at construction, so a later change to the session's Id does
            // not affect paths built here.
            _chefId = session.Id;
        }

        public IDynamicViewComponent<IChefMainMenuDishIngredientView> CreateDishIngredientDynamicComponent(ContainerNode container)
        {
            var path = _pathResolver.GetIngredientTemplatePath(_chefId, ChefIngredientTemplateType.MenuDish);
            // The path is resolved when the component is created, not on each load; the lambda
            // captures the resolved string.
            return new DynamicViewComponent<IChefMainMenuDishIngredientView>(container, async token => await _asyncUiFactory.CreateAsync<IChefMainMenuDishIngredientView>(path, cancellationToken: token));
        }

        public IDynamicViewComponent<IChefMenuDishMissingIngredientView> CreateMissingIngredientDynamicComponent(ContainerNode container)
        {
            // Same as above, but with the template type for the missing-ingredient indication.
            var path = _pathResolver.GetIngredientTemplatePath(_chefId, ChefIngredientTemplateType.MenuDishMissingIngredientIndication);
            return new DynamicViewComponent<IChefMenuDishMissingIngredientView>(container, async token => await _asyncUiFactory.CreateAsync<IChefMenuDishMissingIngredientView>(path, cancellationToken: token));
        }
    }
}
