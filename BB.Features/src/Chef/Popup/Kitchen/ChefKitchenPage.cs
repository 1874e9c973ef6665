/*
 * Switches the kitchen screen's scene nodes between named visual states. It drives a kitchen node,
 * a dish node with id "cooking" and an order container. GoToKitchen sets the kitchen and dish
 * nodes together, picking the pair of states from the dish type. GoToMainAsync plays the "back"
 * transition on both nodes at once.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Kitchen
{
    internal class ChefKitchenPage: IChefKitchenPage
    {
        private const string KitchenState = "kitchen";
        private const string KitchenSpecialState = "kitchen_special_anywhere";
        private const string DishSpecialState = "special";
        private const string MainTransitionState = "back";
        
        private readonly IControlComponentHolder _kitchenNode;
        private readonly IControlComponentHolder _dishNode;
        private readonly IControlComponentHolder _layerOrderStates;

        public ChefKitchenPage(ContainerNode rootNode)
        {
            // The kitchen node is looked up by the same id string that is used as its regular
            // kitchen state name.
            _kitchenNode = rootNode.FindById<IControlComponentHolder>(KitchenState);
            _dishNode = rootNode.FindById<IControlComponentHolder>("cooking");
            _layerOrderStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("order_container");
        }

        public void GoToKitchen(ChefDishType dishType = ChefDishType.Regular)
        {
            if (dishType == ChefDishType.Regular)
            {
                GoToPage(KitchenState, KitchenState);
            }
            else
            {
                // Only the non-regular path switches the order container, and it does so before
                // the page states change; the regular path leaves the container in whatever state
                // it already had.
                _layerOrderStates.ToState("cooking");
                GoToPage(KitchenSpecialState, DishSpecialState);
            }
        }

        public Task GoToMainAsync()
        {
            // Both transitions start together, and the returned task completes only when both have
            // finished.
            return Task.WhenAll(
                _kitchenNode.ToStateAsync(MainTransitionState),
                _dishNode.ToStateAsync(MainTransitionState)
            );
        }

        private void GoToPage(string kitchenState, string dishState)
        {
            _kitchenNode.ToState(kitchenState);
            _dishNode.ToState(dishState);
        }
    }
}
