/*
 * Drives the animated states of the main page's kitchen node and dish ("cooking") node. GoToMain
 * snaps both nodes to the hidden state at once. GoToKitchenAsync animates both nodes together and
 * finishes when both have finished. A special dish also switches the layer order container to its
 * cooking state first.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main
{
    internal class ChefMainPage : IChefMainPage
    {
        /// <summary>
        /// State names must match states defined in the page content; MainState ("hidden") is the
        /// resting state of both nodes.
        /// </summary>
        private const string KitchenTransitionState = "transition";
        private const string KitchenSpecialTransitionState = "kitchen_special";
        private const string DishSpecialState = "special";
        private const string MainState = "hidden";

        private readonly IControlComponentHolder _kitchenNode;
        private readonly IControlComponentHolder _dishNode;
        private readonly IControlComponentHolder _layerOrderStates;

        public ChefMainPage(ContainerNode rootNode)
        {
            _kitchenNode = rootNode.FindById<IControlComponentHolder>("kitchen");
            _dishNode = rootNode.FindById<IControlComponentHolder>("cooking");
            // Only the layer order container uses the verifying lookup; the kitchen and dish nodes
            // use plain FindById.
            _layerOrderStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("order_container");
        }

        public void GoToMain()
        {
            _kitchenNode.ToState(MainState);
            _dishNode.ToState(MainState);
        }

        /// <summary>
        /// A Regular dish sends both nodes to "transition". Any other value sets the layer order,
        /// then sends the kitchen to "kitchen_special" and the dish to "special".
        /// </summary>
        public Task GoToKitchenAsync(ChefDishType dishType = ChefDishType.Regular)
        {
            if (dishType == ChefDishType.Regular)
            {
                return GoToPageAsync(KitchenTransitionState, KitchenTransitionState);
            }

            _layerOrderStates.ToState("cooking");
            return GoToPageAsync(KitchenSpecialTransitionState, DishSpecialState);
        }

        /// <summary>
        /// Both state changes start together, and the returned task completes only when both
        /// animations are done.
        /// </summary>
        private Task GoToPageAsync(string kitchenState, string dishState) =>
            Task.WhenAll
            (
                _kitchenNode.ToStateAsync(kitchenState),
                _dishNode.ToStateAsync(dishState)
            );
    }
}
