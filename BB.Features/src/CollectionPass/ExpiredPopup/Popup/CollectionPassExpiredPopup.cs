/*
 * Shows a collection pass expired popup that has no result value and can only be closed with its
 * OK button.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.CollectionPass.ExpiredPopup.Popup
{
    public class CollectionPassExpiredPopup : Popup<Unit>, ICollectionPassExpiredPopup
    {
        private readonly IControlComponentHolder _popupStates;

        public CollectionPassExpiredPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            // The OK button isn't kept in a field; HandleCloseButton takes care of it.
            var okButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok");

            HandleCloseButton(okButton);
            // Keeps the back button from closing the popup, so OK is the way out.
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
