/*
 * Turns presses of the scene's "back_btn" node into a CloseClicked event for whoever owns the main
 * page.
 */
using AbstractButtonNode = Monosyne.Scene.V3.Widgets.AbstractButtonNode;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;
using BB.MonosyneExt;
using Action = System.Action;

namespace BB.Features.Chef.Popup.FoodieMain.Navigation {
    internal class ChefMainPageNavigationComponent : IChefMainPageNavigationComponent {
        /// <summary>
        /// Starts with an empty handler, so raising it works even when nobody has subscribed.
        /// </summary>
        public event Action CloseClicked = () => { };

        public ChefMainPageNavigationComponent(ContainerNode rootNode) {
            var backButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn");
            backButton.Clicked += () => CloseClicked();
        }
    }
}
