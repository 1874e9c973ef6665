/*
 * Plays the single-ingredient collect animation: the view is placed in the button's placeholder,
 * the button reaches its shown state, then the fly container moves to the shared target while the
 * fly state plays. The view is removed only after both the move and the state have completed.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenFlyingIngredientComponent : IChefGardenFlyingIngredientComponent
    {
        private const string IngredientFlyStateName = "fly";
        private readonly ContainerNode _ingredientPlaceholder;
        private readonly AbstractNode _ingredientFlyContainer;
        private readonly AbstractNode _ingredientFlyTarget;
        private readonly IControlComponentHolder _collectingStates;

        private readonly float _flyDuration;

        public ChefGardenFlyingIngredientComponent(ContainerNode rootNode)
        {
            var collectButton = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_collect");
            _ingredientFlyTarget = rootNode.FindByIdAndVerify<AbstractNode>("fly_target");
            _ingredientPlaceholder = collectButton.FindByIdAndVerify<ContainerNode>("ingredient_big_ph");
            _ingredientFlyContainer = collectButton.FindByIdAndVerify<AbstractNode>("fly_container");
            _collectingStates = collectButton.FindByIdAndVerify<IControlComponentHolder>("ingredient_collect");
            // Reading the duration from the state keeps the move in step with the layout's fly
            // animation.
            _flyDuration = _collectingStates.FindStateDuration(IngredientFlyStateName);
        }

        public async Task FlyAsync(IContentView ingredientView)
        {
            _ingredientPlaceholder.AddWithScaling(ingredientView, StretchMode.Normal);
            await _collectingStates.ToStateAsync("show");
            Task flyAsync = _ingredientFlyContainer.GetMoveAction(_ingredientFlyTarget, _flyDuration).StartActionAsync(_collectingStates.FramePulse);
            // Awaiting both tasks means that if either the state animation or the move ends first,
            // the view still stays until the other finishes.
            await Task.WhenAll(_collectingStates.ToStateAsync(IngredientFlyStateName), flyAsync);
            _ingredientPlaceholder.RemoveChild(ingredientView);
        }
    }
}
