/*
 * Extends the planted spot view with a flavouring state control and a large ingredient
 * placeholder. Both are found by id when the view is built. GetWaterAction switches the flavouring
 * state to the regular or x2 variant. In parallel, after a delay from the config, it runs the base
 * watering animation. When an ingredient view is supplied, that animation is joined by placing the
 * ingredient, filling the water to its maximum and switching the spot to the "ready" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class SweetShopGardenPlantedSpotView : ChefGardenPlantedSpotView, ISweetShopGardenPlantedSpotView
    {
        private readonly IControlComponentHolder _flavouringStates;
        private readonly ContainerNode _ingredientViewPlaceholder;

        public SweetShopGardenPlantedSpotView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _flavouringStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("flavoring");
            _ingredientViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_big_ph");
        }
        
        public AbstractAction GetWaterAction(ChefGardenPlantedSpot spot, IContentView ingredientView, bool isWateringMultiplierEnabled, ChefGardenUiConfig config)
        {
            // A missing config, or a missing delay value, gives a delay of 0. The multiplier flag
            // picks the x2 or the regular delay.
            var delay = isWateringMultiplierEnabled
                ? config?.DelayForSwitchingSpotStatesX2WateringMs ?? 0
                : config?.DelayForSwitchingSpotStatesRegularWateringMs ?? 0;

            var replaceIngredientWithReadyIngredientAction = ingredientView != null
                ? 
                    new Parallel(
                        new FuncAction(() => { AddIngredientView(ingredientView); }, true),
                        GetWaterToMaximumAmountAction(),
                        SpotStates.ChangeStateAndWait("ready")
                    )
                : (AbstractAction)new EmptyIntervalAction(0);

            return new Parallel(
                _flavouringStates.ChangeStateAndWait(isWateringMultiplierEnabled ? "x2_flavoring" : "regular_flavoring"),
                new Sequence(
                    new EmptyIntervalAction(delay),
                    new Parallel(
                        GetWaterAction(spot),
                        replaceIngredientWithReadyIngredientAction
                    )
                )
            );
        }
        
        /// <summary>
        /// Scales the ingredient view with FitBest so that it fits inside the placeholder node.
        /// </summary>
        private void AddIngredientView(IContentView view) => _ingredientViewPlaceholder.AddWithScaling(view, StretchMode.FitBest);
    }
}
