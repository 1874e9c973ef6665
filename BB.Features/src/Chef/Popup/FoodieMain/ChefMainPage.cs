/*
 * Binds the main chef page to its scene nodes. The constructor builds the back-button navigation
 * component and looks up the background and menu placeholders once. It exposes them as read-only
 * properties for the page's controllers to use.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.FoodieMain.Navigation;
using Monosyne.Content;
using ContentSystem.Scenes;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;
using BB.MonosyneExt;

namespace BB.Features.Chef.Popup.FoodieMain {
    internal class ChefMainPage : ChefPageBase, IChefMainPage {
        public ChefMainPage(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            NavigationComponent = new ChefMainPageNavigationComponent(rootNode);
            BackgroundPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bg_screen_ph");
            MenuPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("panel_placeholder");
        }

        public IChefMainPageNavigationComponent NavigationComponent { get; }
        public ContainerNode BackgroundPlaceholder { get; }
        public ContainerNode MenuPlaceholder { get; }
    }
}
