/*
 * Popup with a single "btn_ok" button that closes it with a Unit result. The back button is
 * ignored, and ShowAsync and HideAsync run the "show" and "hide" states on the "popup" holder.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal class ChefPantryPassExpiredPopup : Popup<Unit>, IChefPantryPassExpiredPopup
    {
        private readonly IControlComponentHolder _popupStates;

        public ChefPantryPassExpiredPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

            var yesButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok");
            HandleCloseButton(yesButton);

            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
