/*
 * Declares a disposable fly-ingredients animation. Both With calls return the interface type so
 * configuration can be chained. Ingredient views are then set up from an array of paths, and the
 * awaitable animation plays from an array of source nodes.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefFlyIngredientsAnimationComponent : IDisposable
    {
        IChefFlyIngredientsAnimationComponent WithIngredientTemplateViews(string path);
        IChefFlyIngredientsAnimationComponent WithFlyToPlaceholder(ContainerNode placeholder);

        void SetupIngredientsViews(string[] paths);

        Task PlayFlyAnimationAsync(AbstractNode[] fromNodes);
    }
}
