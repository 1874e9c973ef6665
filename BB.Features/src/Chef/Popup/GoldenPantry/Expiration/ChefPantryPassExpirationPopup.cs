/*
 * Wraps a loaded popup scene: it finds the "popup" node that holds the visual states, makes the
 * "btn_ok" button close the popup and ignores the back button, and shows or hides the popup by
 * moving that node to its "show" or "hide" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.GoldenPantry.Expiration
{
    internal class ChefPantryPassExpirationPopup : Popup<Monosyne.Unit>, IChefPantryPassExpirationPopup
    {
        private readonly IControlComponentHolder _popupStates;

        public ChefPantryPassExpirationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok"));
            // With the back button ignored, the OK button is the only close path wired here.
            IgnoreBackButton();
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");

        public Task HideAsync() => _popupStates.ToStateAsync("hide");
    }
}
